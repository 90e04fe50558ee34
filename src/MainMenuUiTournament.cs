/*
 * Lets the player choose an aircraft, a gun and missiles for a tournament using three arrow
 * selectors. The static fields of MainMenuUiTournament hold the current picks. They start as fixed
 * item IDs and are overwritten whenever a selector changes, so a pick carries over to every later
 * instance of the options. On Start, each selector is filled from the loadout item list, filtered
 * by component and by class string. Its change callback is set, and the stored pick is selected.
 * Each change handler finds the item with the matching ID, stores that ID and shows the item's
 * icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class MainMenuUiTournament
{
    /// <summary>
    /// These IDs are compared with BB_Item.GetDBidx values, both when the options load and when a
    /// selection changes.
    /// </summary>
    public static string DefaultGun = "item_h_gau16";
    public static string DefaultMissiles = "m101dbx";
    public static string DefaultAicraft = "item_f14";
}

public class MainMenuUiTournamentOptions : MonoBehaviour
{
    public Image AicraftImage;

    public ArrowButton AircraftArrowButton;

    public Image GunImage;

    public ArrowButton GunArrowButton;

    public Image MissilesImage;

    public ArrowButton MissilesArrowButton;

    void Start()
    {
        LoadShips();
        LoadGuns();
        LoadMissiles();
    }

    private void LoadShips()
    {
        AircraftArrowButton.Content = new List<ArrowButtonContent>();
        AircraftArrowButton.Content.Clear();

        // The callback is assigned before the stored pick is selected below.
        AircraftArrowButton.OnContenChanged = OnAircraftChanged;

        foreach (GameObject go in BB_LodoutData.instance.Items)
        {
            var ship = go.GetComponent<Ship>();
            // Only loadout entries that carry both a Ship and a BB_Item become aircraft choices.
            if (ship == null) continue;

            var item = go.GetComponent<BB_Item>();
            if (item == null) continue;

            // Name holds the database index, which is the key used for matching and lookup;
            // DisplayName is the visible text.
            AircraftArrowButton.Content.Add(new ArrowButtonContent
            {
                Name = item.GetDBidx(),
                DisplayName = item.GetDisplayName()
            });
        }

        // If the stored ID is not in the list, no entry is selected.
        SelectArrowButtonByItem(AircraftArrowButton, MainMenuUiTournament.DefaultAicraft);
    }

    public void OnAircraftChanged(ArrowButtonContent content)
    {
        Sprite iconSprite = null;

        // This is a linear scan, and the first item with a matching ID wins; if none matches, the
        // stored pick stays the same and the image sprite is set to null.
        foreach (GameObject go in BB_LodoutData.instance.Items)
        {
            var item = go.GetComponent<BB_Item>();
            if (item.GetDBidx() == content.Name)
            {
                iconSprite = item.GetIcon();
                // Writing the static field makes this aircraft the one preselected the next time
                // the options load.
                MainMenuUiTournament.DefaultAicraft = item.GetDBidx();
                break;
            }
        }

        if (AicraftImage != null)
        {
            AicraftImage.sprite = iconSprite;
        }
    }

    private void LoadGuns()
    {
        GunArrowButton.Content = new List<ArrowButtonContent>();
        GunArrowButton.Content.Clear();

        GunArrowButton.OnContenChanged = OnGunChanged;

        foreach (GameObject go in BB_LodoutData.instance.Items)
        {
            var gun = go.GetComponent<VehWeapon>();
            if (gun == null) continue;

            var item = go.GetComponent<BB_Item>();
            if (item == null) continue;

            // Guns must have a VehWeapon and the class "PrimaryWeapon"; missiles below follow the
            // same pattern with "SecondaryWeapon".
            if (item.GetClass() != "PrimaryWeapon") continue;

            GunArrowButton.Content.Add(new ArrowButtonContent
            {
                Name = item.GetDBidx(),
                DisplayName = item.GetDisplayName()
            });
        }

        SelectArrowButtonByItem(GunArrowButton,MainMenuUiTournament.DefaultGun);
    }

    public void OnGunChanged(ArrowButtonContent content)
    {
        Sprite iconSprite = null;

        foreach (GameObject go in BB_LodoutData.instance.Items)
        {
            var item = go.GetComponent<BB_Item>();
            if (item.GetDBidx() == content.Name)
            {
                iconSprite = item.GetIcon();
                // This stores the gun ID that LoadGuns selects on the next load.
                MainMenuUiTournament.DefaultGun = item.GetDBidx();
                break;
            }
        }

        if (GunImage != null)
        {
            GunImage.sprite = iconSprite;
        }
    }

    private void LoadMissiles()
    {
        MissilesArrowButton.Content = new List<ArrowButtonContent>();
        MissilesArrowButton.Content.Clear();

        MissilesArrowButton.OnContenChanged = OnMissilesChanged;

        foreach (GameObject go in BB_LodoutData.instance.Items)
        {
            var missile = go.GetComponent<VehWeapon>();
            if (missile == null) continue;

            var item = go.GetComponent<BB_Item>();
            if (item == null) continue;

            if (item.GetClass() != "SecondaryWeapon") continue;

            MissilesArrowButton.Content.Add(new ArrowButtonContent
            {
                Name = item.GetDBidx(),
                DisplayName = item.GetDisplayName()
            });
        }

        SelectArrowButtonByItem(MissilesArrowButton, MainMenuUiTournament.DefaultMissiles);
    }

    public void OnMissilesChanged(ArrowButtonContent content)
    {
        Sprite iconSprite = null;

        foreach (GameObject go in BB_LodoutData.instance.Items)
        {
            var item = go.GetComponent<BB_Item>();
            if (item.GetDBidx() == content.Name)
            {
                iconSprite = item.GetIcon();
                // This stores the missile ID that LoadMissiles selects on the next load.
                MainMenuUiTournament.DefaultMissiles = item.GetDBidx();
                break;
            }
        }

        if (MissilesImage != null)
        {
            MissilesImage.sprite = iconSprite;
        }
    }

    public void SelectArrowButtonByItem(ArrowButton button, string contentName)
    {
        // Only the first entry whose Name matches is selected; with no match, the button's
        // selection is left untouched.
        for (var i = 0; i < button.Content.Count; i++)
        {
            var data = button.Content[i];

            if (data.Name == contentName)
            {
                button.SelectContent(data);

                break;
            }
        }
    }
}
