/*
 * Runs one-time migrations of saved preferences that rename key prefixes. Each migration is
 * guarded by a GameSetting flag that is set only after the rewritten table is saved, so it runs at
 * most once. Each one copies the whole table into a new dictionary, renaming matching keys on the
 * way, then replaces and saves the table.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerPrefs = Mibelio.PlayerPrefs;

public class BugFix
{
    public static void _160502_ModifyDataByGuestUserNameToDataByGuestID()
    {
        if(!GameSetting.instance.bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID)
        {
            string Guest = "[Guest.";
            Dictionary<string, object> Table = new Dictionary<string, object>();

            foreach(KeyValuePair<string, object> pair in PlayerPrefs.table)
            {
                string Key = pair.Key;
                object Value = pair.Value;

                // Only a prefix at the start of the key is renamed, e.g. "[Guest.score" becomes
                // "[score"; when two keys map to the same name, the first one enumerated is kept
                // and the rest are dropped.
                if(Key.IndexOf(Guest) == 0)
                    Key = "[" + Key.Remove(0, Guest.Length);

                if(!Table.ContainsKey(Key))
                    Table.Add(Key, Value);
            }

            PlayerPrefs.table = Table;
            PlayerPrefs.Save();
            
            GameSetting.instance.bugFix_160502_ModifyDataByGuestUserNameToDataByGuestID = true;
        }
    }

    public static void _160502_ModifyDataByUserNameToDataByID()
    {
        // Needs an authenticated session so both the ID and the user name are known; e.g. with
        // name u1 and ID 77, "[u1.level" becomes "[77.level".
        if(GameServiceHelper.isAuthenticated && !GameSetting.instance.bugFix_160502_ModifyDataByUserNameToDataByID)
        {
            string ID = "[" + GameServiceHelper.ID + ".";
            string UserName = "[" + GameServiceHelper.userName + ".";
            Dictionary<string, object> Table = new Dictionary<string, object>();

            foreach(KeyValuePair<string, object> pair in PlayerPrefs.table)
            {
                string Key = pair.Key;
                object Value = pair.Value;

                if(Key.IndexOf(UserName) == 0)
                    Key = ID + Key.Remove(0, UserName.Length);

                if(!Table.ContainsKey(Key))
                    Table.Add(Key, Value);
            }

            PlayerPrefs.table = Table;
            PlayerPrefs.Save();

            GameSetting.instance.bugFix_160502_ModifyDataByUserNameToDataByID = true;
        }
    }
}
