using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Client of the game server's PHP pages. Each call queues a request on BB_RequestOperator; the
/// answer is parsed into Kostyl and handed to the object waiting for it.
/// </summary>
public class PhpVersionTest : MonoBehaviour
{
    public static PhpVersionTest I;

    // The profile this client signs in as.
    public string _playerId = "player";

    void Awake()
    {
        I = this;
    }

    /// <summary>
    /// Asks for the profile; a non-empty login signs in as that player first.
    /// </summary>
    public void GetProfile(string login = "")
    {
        if (!string.IsNullOrEmpty(login))
            _playerId = login;

        Send("profile.php", PlayerForm(), OnProfile);
    }

    public void BuyItem(string idx, int price, int priceGold, int cnt)
    {
        WWWForm form = PlayerForm();
        form.AddField("idx", idx);
        form.AddField("price", price);
        form.AddField("gold", priceGold);
        form.AddField("cnt", cnt);
        Send("buy.php", form, OnBuy);
    }

    public void AddItem(string idx, int cnt)
    {
        WWWForm form = PlayerForm();
        form.AddField("idx", idx);
        form.AddField("cnt", cnt);
        Send("additem.php", form, null);
    }

    public void SetSMX(string smx)
    {
        WWWForm form = PlayerForm();
        form.AddField("smx", smx);
        Send("smx.php", form, null);
    }

    public void AddKillRewards(int frags, int money)
    {
        WWWForm form = PlayerForm();
        form.AddField("frags", frags);
        form.AddField("money", money);
        Send("reward.php", form, null);
    }

    public void GetLeads()
    {
        Send("leaders.php", PlayerForm(), OnLeaders);
    }

    public void GetFleets()
    {
        Send("fleet.php", PlayerForm(), OnFleets);
    }

    public void CreateFleet(string name)
    {
        WWWForm form = PlayerForm();
        form.AddField("name", name);
        Send("createfleet.php", form, OnFleetCreated);
    }

    WWWForm PlayerForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("id", _playerId);
        return form;
    }

    void Send(string page, WWWForm form, Action<string> onAnswer)
    {
        BB_RequestOperator.instance.AddRequest(Request(page, form, onAnswer));
        BB_RequestOperator.instance.StartOperator();
    }

    IEnumerator Request(string page, WWWForm form, Action<string> onAnswer)
    {
        WWW www = new WWW(GlobalSettings.ServerUrl + page, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(page + ": " + www.error + " " + www.text);
            yield break;
        }

        if (onAnswer != null)
            onAnswer(www.text);
    }

    void OnProfile(string answer)
    {
        Kostyl.profile_from_json = JsonUtility.FromJson<ProfileJson>(answer);

        BB_PlayerInfo.instance.LoadProfile(Kostyl.profile_from_json);

        BlackBirdPlayerInventory inventory = FindObjectOfType<BlackBirdPlayerInventory>();
        if (inventory != null)
            inventory.SetPlayerItems(Kostyl.profile_from_json.items);

        BB_Customizer customizer = FindObjectOfType<BB_Customizer>();
        if (customizer != null)
            customizer.OnItemParsed();
    }

    void OnBuy(string answer)
    {
        BB_Customizer customizer = FindObjectOfType<BB_Customizer>();
        if (customizer != null)
            customizer.OnBuyItem();
    }

    void OnLeaders(string answer)
    {
        Kostyl.leaders_from_json = JsonUtility.FromJson<LeadersJson>(answer);

        BB_Customizer customizer = FindObjectOfType<BB_Customizer>();
        if (customizer != null)
            customizer.OnGetLeaders();
    }

    void OnFleets(string answer)
    {
        Kostyl.fleets_from_json = JsonUtility.FromJson<FleetJson>(answer);

        BB_FleetSystem fleetSystem = FindObjectOfType<BB_FleetSystem>();
        if (fleetSystem != null)
            fleetSystem.OnFleetUpdate();
    }

    void OnFleetCreated(string answer)
    {
        BB_Customizer customizer = FindObjectOfType<BB_Customizer>();
        if (customizer != null)
            customizer.OnFleetCreated();
    }
}
