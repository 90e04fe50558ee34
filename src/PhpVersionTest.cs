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

    public void GetProfile(string s = "")
    {
        Send("profile.php", OnProfile, null);
    }

    public void BuyItem(string idx, int price, int priceGold, int cnt)
    {
        Send("buy.php", OnBuy, OnBuyRefused, "idx", idx, "price", price, "gold", priceGold, "cnt", cnt);
    }

    public void AddItem(string idx, int cnt)
    {
        Send("additem.php", null, null, "idx", idx, "cnt", cnt);
    }

    public void SetSMX(string smx)
    {
        Send("smx.php", null, null, "smx", smx);
    }

    public void AddKillRewards(int frags, int money)
    {
        Send("reward.php", null, null, "frags", frags, "money", money);
    }

    public void GetLeads()
    {
        Send("leaders.php", OnLeaders, null);
    }

    public void GetFleets()
    {
        Send("fleet.php", OnFleets, null);
    }

    public void CreateFleet(string name)
    {
        Send("createfleet.php", OnFleetCreated, null, "name", name);
    }

    // fields are name, value pairs sent after the player id; onError runs when the request fails.
    void Send(string page, Action<string> onAnswer, Action onError, params object[] fields)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", _playerId);
        for (int i = 0; i < fields.Length; i += 2)
            form.AddField((string)fields[i], fields[i + 1].ToString());

        BB_RequestOperator.instance.AddRequest(Request(page, form, onAnswer, onError));
        BB_RequestOperator.instance.StartOperator();
    }

    IEnumerator Request(string page, WWWForm form, Action<string> onAnswer, Action onError)
    {
        WWW www = new WWW(GlobalSettings.ServerUrl + page, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(page + ": " + www.error + " " + www.text);
            if (onError != null)
                onError();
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

        BB_Customizer.instance.OnItemParsed();
    }

    void OnBuy(string answer)
    {
        BB_Customizer.instance.OnBuyItem();
    }

    // A refused buy leaves nothing to fit when the profile comes back.
    void OnBuyRefused()
    {
        BB_Customizer.instance.SetLastItemDbx(string.Empty);
    }

    void OnLeaders(string answer)
    {
        Kostyl.leaders_from_json = JsonUtility.FromJson<LeadersJson>(answer);

        BB_Customizer.instance.OnGetLeaders();
    }

    void OnFleets(string answer)
    {
        Kostyl.fleets_from_json = JsonUtility.FromJson<FleetJson>(answer);

        BB_FleetSystem.instance.OnFleetUpdate();
    }

    void OnFleetCreated(string answer)
    {
        BB_Customizer.instance.OnFleetCreated();
    }
}
