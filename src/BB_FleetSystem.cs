/*
 * Shows the fleet UI panels: when enabled in PHP_OFFLINE mode it either requests the player's
 * fleets once or shows the no-fleet panel, and OnFleetUpdate switches to the fleet panel with the
 * parsed fleet name.
 */
using UnityEngine;

public class BB_FleetSystem : MonoBehaviour {

    public static BB_FleetSystem instance;

    public GameObject PanelNoFleet;
    public GameObject PanelFleet;

    public UILabel FleetName;
    public UILabel FleetPlayers;
    public UILabel FleetScore;
    public UILabel FleetLevel;
    public UILabel FleetSize;

    public bool fleetIsLoaded;

	// Use this for initialization
	void Start ()
    {
        // Set in Start, which on first activation runs after OnEnable, so instance is still unset
        // during the first OnEnable.
        instance = this;

    }

    void OnEnable()
    {
        Debug.Log("ON ENABLE");
        if (GlobalSettings.DatabaseMode == DatabaseMode.PHP_OFFLINE)
        {
            if (Kostyl.profile_from_json.fleet != string.Empty)
            {
                // fleetIsLoaded makes the request happen once per component, even across
                // re-enables.
                if (!fleetIsLoaded)
                {
                    Debug.Log("Load Fleets");
                    PhpVersionTest.I.GetFleets();
                    BB_RequestOperator.instance.StartOperator();
                    fleetIsLoaded = true;
                }
            }
            else
            {
                PanelNoFleet.SetActive(true);
                PanelFleet.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {	
	}

    void CreateFleet()
    {
        PhpVersionTest.I.CreateFleet("Test");

        BB_RequestOperator.instance.StartOperator();
    }

    public void OnFleetCreated()
    {

    }

    public void OnFleetUpdate()
    {
        LoadFleetPanel();
    }

    public void LoadFleetPanel()
    {
        PanelNoFleet.SetActive(false);
        PanelFleet.SetActive(true);

        FleetName.text = Kostyl.fleets_from_json.name;

    }
}
