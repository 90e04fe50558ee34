using System.Collections;
using UnityEngine;

/// <summary>
/// Survival round: a start countdown, then waves one after another. The round's UiGameMode shows
/// both.
/// </summary>
public class GameModeSurvival : GameModeBase
{
    // Seconds before the first wave.
    public int _startTime = 10;

    // Seconds each wave lasts before the next one starts.
    public float _waveTime = 60f;

    private UiGameMode _ui;
    private int _wave;

    void Start()
    {
        _ui = FindObjectOfType<UiGameMode>();
        StartCoroutine(SurvivalRoute());
    }

    private IEnumerator SurvivalRoute()
    {
        for (int tick = 0; tick < _startTime; tick++)
        {
            if (_ui != null)
                _ui.OnGameStartTick(tick, _startTime);

            yield return new WaitForSeconds(1f);
        }

        while (true)
        {
            _wave++;

            if (_ui != null)
                _ui.OnWaveStarted(_wave);

            yield return new WaitForSeconds(_waveTime);
        }
    }
}
