/*
 * Moves the alpha of this object's Image or Text toward To at Speed per second; the loop styles
 * restart from From. Assigning curretValue is what repaints the target. Awake picks the target and
 * captures DefaultColor before Reset, because Reset writes through that setter. OnEnable resets
 * again, so each enable starts from From.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq.Expressions;

/// <summary>
/// Drives only the alpha of an Image or Text on this object, keeping the RGB it had at Awake.
/// </summary>
public class TweenAlpha_StandartGUI : MonoBehaviour
{
    /// <summary>
    /// Once stops at To. Loop jumps back to From near To. PinPong3 also counts each jump and ends
    /// after PingPongIterationMax jumps. PinPong counts jumps but never ends.
    /// </summary>
    public enum TweenStyle
    {
        Once,
        Loop,
        PinPong3,
        PinPong
    }

    public enum TweenTargetType { Image, Text }

    protected TweenTargetType TweenTarget;

    public TweenStyle Style;

    public float From = 1f;
    public float To;
    public float Speed = 0.3f;
    /// <summary>
    /// Public, but Awake overwrites it with the target's current color.
    /// </summary>
    public Color DefaultColor;

    Image curImage;
    Text currentText;

    // Value
    float curValue;

    // Пинг Понг ититерации
    public int PingPongIterationMax = 10;
    protected int CurrentPingPongIterations;

    protected bool IsCompleted;

    /// <summary>
    /// Writes From through curretValue, so the target changes at once; the jump counter is not
    /// cleared.
    /// </summary>
    public void Reset()
    {
        curretValue = From;
        IsCompleted = false;
    }

    void Awake()
    {
        if (gameObject.GetComponent<Image>() != null)
            TweenTarget = TweenTargetType.Image;

        // Text is checked second, so it wins when both components exist. With neither, the target
        // stays Image and reading CurrentImage.color fails.
        if (gameObject.GetComponent<Text>() != null)
            TweenTarget = TweenTargetType.Text;

        DefaultColor = (TweenTarget == TweenTargetType.Image) ? CurrentImage.color : CurrentText.color;
        Reset();
    }

    void OnEnable()
    {
        Reset();
    }

    protected Image CurrentImage
    {
        get { return curImage ?? (curImage = GetComponent<Image>()); }

    }
    protected Text CurrentText
    {
        get { return currentText ?? (currentText = GetComponent<Text>()); }

    }

    protected float curretValue
    {
        get
        {
            return curValue;
        }

        set
        {
            curValue = value;
            var curvRozet = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, curValue);

            switch (TweenTarget)
            {
                case TweenTargetType.Image:
                    if (CurrentImage != null)
                        CurrentImage.color = curvRozet;
                    break;
                case TweenTargetType.Text:
                    if (CurrentText != null)
                        CurrentText.color = curvRozet;
                    break;
            }
        }
    }

    void Update()
    {
        if(IsCompleted)
            return;

        switch (Style)
        {
            case TweenStyle.Loop:
                // MoveTowards never passes To. With From 1, To 0 and Speed 0.3, the alpha falls by
                // 0.3 per second and jumps back to 1 once it is under 0.05, roughly every 3.2
                // seconds.
                curretValue = Mathf.MoveTowards(curretValue, To, Speed * Time.deltaTime);
                if (Math.Abs(curretValue - To) < 0.05f)
                {
                    curretValue= From;
                }
                break;
            case TweenStyle.Once:
                curretValue = Mathf.MoveTowards(curretValue, To, Speed * Time.deltaTime);
                break;
            case TweenStyle.PinPong3:
                curretValue = Mathf.MoveTowards(curretValue, To, Speed * Time.deltaTime);
                if (Math.Abs(curretValue - To) < 0.05f)
                {
                    curretValue = From;
                    CurrentPingPongIterations++;
                    if (CurrentPingPongIterations >= PingPongIterationMax)
                    {
                        // Ends fully opaque rather than at From. IsCompleted stops further updates
                        // until Destroy takes effect on this component.
                        curretValue = 1;
                        IsCompleted=true;
                        Destroy(this);
                    }
                }
                break;
            case TweenStyle.PinPong:
                curretValue = Mathf.MoveTowards(curretValue, To, Speed * Time.deltaTime);
                if (Math.Abs(curretValue - To) < 0.05f)
                {
                    curretValue = From;
                    CurrentPingPongIterations++;
                }
                break;
        }
    }
}
