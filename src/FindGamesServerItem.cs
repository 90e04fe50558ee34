/*
 * Fills one row of a room list from a room's data and forwards a join request for that row.
 * Setting Reference does all the display work at once. It reads the room's custom properties,
 * finds the level by name through a LevelSystem in the scene, and writes the name, map, match
 * type, player count, map image and password icon. TryJoin hands this row to a MainMenuUiFindGames
 * in the scene and does nothing if there is none.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class FindGamesServerItem : MonoBehaviour
{
    public Text Name;
    public Text Map;
    public Text MatchType;
    public Text CountOfPlayers;
    public Image MapImage;
    public Image Password;
    private RoomInfo reference;
   
    public RoomInfo Reference { get { return reference; } set 
    { 
        reference = value;
        // A null room is stored, but every field keeps showing its previous values.
        if (reference == null)
            return;

        LevelSystem levelSystem = FindObjectOfType<LevelSystem>();
        Hashtable hashtableProperties = reference.customProperties;
        // tournamnet 
        bool isTournament = hashtableProperties.ContainsKey("tournament") ? (bool)hashtableProperties["tournament"] : false;
        // level name
        string levelName = "Unknown";
        if(hashtableProperties.ContainsKey("level"))
            levelName = hashtableProperties["level"].ToString();
        // cache Level
        Level currentLevel = levelSystem.GetLevelByName(levelName);

        //Name
        if (Name!=null)
            Name.text = reference.name;
            
        //Map
        if (Map!=null)
        {
            if (!string.IsNullOrEmpty(levelName))
            {
                Map.text = currentLevel.LocalizedName;
            }
            else
            {
                Map.text = levelName;
            }    
            
        }
        //Type
        if(MatchType!=null)
        {
            int level = 0;
            if (hashtableProperties.ContainsKey("prop"))
                level = (int)hashtableProperties["prop"];
            // The "prop" value must be a boxed int, and it is 0 when the key is absent. The name
            // of the RoundType member serves as the localization key.
            MatchType.text = I2.Loc.ScriptLocalization.Get(((RoundType)level).ToString());

            // Tournament rooms replace the round type with a red TOURNAMENT label.
            if(isTournament)
            {
                MatchType.text = I2.Loc.ScriptLocalization.Get("TOURNAMENT");
                MatchType.color = Color.red;
            }
        }
        //Count
        if(CountOfPlayers!=null)
            CountOfPlayers.text = reference.playerCount.ToString()+"/"+reference.maxPlayers.ToString();
        
        MapImage.sprite = currentLevel._serverImage;
        // password key
        if (hashtableProperties.ContainsKey("password"))
        {
            // The icon is shown only when the password value is non-empty as text. When the key is
            // absent, the icon is left as it was.
            bool usePassword = hashtableProperties.ContainsKey("password") && !string.IsNullOrEmpty(hashtableProperties["password"].ToString());
            if (Password != null)
                Password.gameObject.SetActive(usePassword);
        } 

        
    } }

    public void TryJoin()
    {
        MainMenuUiFindGames m = FindObjectOfType<MainMenuUiFindGames>();
        if(m!=null)
            m.OnTryEnter(this);
    }

}
