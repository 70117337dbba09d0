/*
 * Keeps saved connection settings in an ObservableCollection so bound views see additions and
 * removals, and finds settings by name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PMCubeExplorer.Database
{
    [Serializable]
    public class DatabaseSettingsContainer
    {
        public ObservableCollection<AbstractDatabaseSettings> Settings { get; internal set; }

        public DatabaseSettingsContainer()
        {
            Settings = new ObservableCollection<AbstractDatabaseSettings>();
        }

        public bool Remove(AbstractDatabaseSettings settings)
        {
            return Settings.Remove(settings);
        }

        public void Add(AbstractDatabaseSettings settings)
        {
            Settings.Add(settings);
        }

        public bool ConnectionWithNameExists(string name)
        {
            // Names are compared with ==, which is case-sensitive and ordinal; a null name matches
            // settings whose Name is null.
            foreach (IDatabaseSettings setting in Settings)
            {
                if (setting.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When several settings share a name, the first in collection order is returned; no match
        /// gives null.
        /// </summary>
        public IDatabaseSettings GetConnectionSettingsByName(string name)
        {
            foreach (IDatabaseSettings setting in Settings)
            {
                if (setting.Name == name)
                {
                    return setting;
                }
            }
            return null;
        }
    }
}
