/*
 * Maps room ability ids to menu prefab names, read once from the room_abilities rows whose prefabs
 * column is nonempty, and opens the matching menu when an ability is activated. Opening loads
 * "Prefabs/Menus/" plus the camelized name plus "Menu", parents the instance under _menuContainer,
 * stores its behaviour in _currents and calls Activate, while Apps.MenuActive keeps a second menu
 * from opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranorel;
using Dranorel.Utility;

public class RoomMenuManager : IMenu
{
    Dictionary<int, string> _newScreenType = new Dictionary<int, string>();

    protected void Awake()
    {
        CacheAllNewScreenMenu();
    }


    void CacheAllNewScreenMenu()
    {
      
        var query = string.Format("SELECT room_abilities.id, room_abilities.prefabs FROM room_abilities WHERE room_abilities.prefabs != ''");
       

        var menus = WSql.Exec(query);
        // With no rows the map stays empty, so every AbilityActivate returns without doing
        // anything.
        if (menus.Count <= 0)
        {
            Debug.LogWarning("Not menu available");
            return;
        }

        for (var i = 0; i < menus.Count; i++)
        {
            // Dictionary.Add throws on a repeated id, so ids in the result must be unique.
            _newScreenType.Add((int)menus[i]["id"], menus[i]["prefabs"].ToString());
        }
    }


    void ActivateMenu(int abilityId)
    {
        if (Apps.MenuActive)
        {
            return;
        }

        // The flag is set before loading and cleared again if the prefab is missing.
        Apps.MenuActive = true;
        string prefabName = _newScreenType[abilityId];
        prefabName = prefabName.Camelize();
        var menuPrefab = Dranorel.Resources.Load("Prefabs/Menus/" + prefabName + "Menu");

        if (menuPrefab == null)
        {
            Apps.MenuActive = false;
            return;
        }

        menuPrefab = NGUITools.AddChild(_menuContainer, menuPrefab);
        _currents = menuPrefab.GetComponent<DranorelBehaviour>();



        Activate();
    }

    public void AbilityActivate(int abilityId)
    {
        // Unknown ids return here, which also keeps the dictionary lookup in ActivateMenu from
        // throwing.
        if (!_newScreenType.ContainsKey(abilityId))
        {
            return;
        }

        ActivateMenu(abilityId);
    }
}
