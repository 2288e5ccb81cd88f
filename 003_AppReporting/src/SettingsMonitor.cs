/*
 * Keeps groups of settings in step with a config store and announces each value change on an event
 * bus under a key built from "SettingValueChanged_" and the setting name. Initialize must run
 * before any other member: it resolves the services, loads the groups, copies stored values into
 * every setting, hooks their Updated events, writes the first group to the response writer and
 * listens for changes of the writer's target. Changes from a setting's Updated event, from
 * SetHeader or from SaveGroup all go through OnSettingValueChanged, which writes to the store and
 * publishes; AddHeaderHandler subscribes to those same keys. The store is committed only by
 * SaveAllSettings and OnUserApiSettingsUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace App.Reporting
{
    public class SettingsMonitor : IHeaderWriter
    {
        const string SettingChangedPrefix = "SettingValueChanged_";
        private static readonly ILog Log = LogManager.GetLogger(typeof(SettingsMonitor));
        private IConfigStore configStore;
        private IEventBus eventBus;
        private List<BackupTarget> groups; //List of all system variable groups.
        private BackupTarget activeGroup; //The group which contains the user settings
        private IResponseWriter responseWriter;
        
        public SettingsMonitor()
        {}

        
        /// <summary>
        /// Enumerable.First throws InvalidOperationException if the provider returns no groups, so
        /// at least one group is required.
        /// </summary>
        public void Initialize()
        {
            configStore = ServiceLocator.Create2<IConfigStore>();
            eventBus = ServiceLocator.Create2<IEventBus>();
            responseWriter = ServiceLocator.Create2<IResponseWriter>();
            var catalog = ServiceLocator.Create2<IResponseProvider>();
            Log.Debug("Initialize SystemVariableRegistery");

            groups = catalog.GetResponses();
            RegisterAllSettings();
            var firstGroup = System.Linq.Enumerable.First(groups);
            ChangeActiveGroup(firstGroup);
            // Every later Changed event of the writer's target triggers SaveAllSettings for all
            // groups.
            responseWriter.Target.Changed+=
                new EventHandler(OnTargetChanged);

        }

        /// <summary>
        /// Register event handler on all setting values
        /// </summary>
        void RegisterAllSettings()
        {
            foreach(var group in groups)
            {
                RegisterGroupSettings(group);
            }
        }

        /// <summary>
        /// Each setting receives its stored value before its Updated handler is attached, and its
        /// Path is copied into its Context and, when present, its Options.
        /// </summary>
        void RegisterGroupSettings(BackupTarget group)
        {
            foreach (var setting in group.Items)
            {
                var value = configStore.GetString(setting.Name);
                setting.StudentName = value;
                setting.Context.Path = setting.Path;
                if (setting.Options != null)
                    setting.Options.Path = setting.Path;

                setting.Updated += (sender, e) => OnSettingValueChanged(setting);
            }
        }

        /// <summary>
        /// Writes the new value with SetString but does not commit; the published key matches what
        /// AddHeaderHandler subscribes to, so handlers for that name run on every change.
        /// </summary>
        private void OnSettingValueChanged(ISessionInfo setting)
        {
            Log.Debug("SettingValueChanged:  " + setting.Name);
            var newValue = setting.StudentName;
            //Update value in settings manager
            configStore.SetString(setting.Name, newValue);

            //Dispatch event that this setting has been changed
            var key = "SettingValueChanged_" + setting.Name;
            eventBus.Publish(key, this, new EventArgs());
        }

        /// <summary>
        /// Update current group of settings and update the user API to the specified group.
        /// </summary>
        private void ChangeActiveGroup(BackupTarget group)
        {
            Log.Debug("Active settings group changed: " + group.Name);
            responseWriter.Write(group);

            //Update active group with selected one.
            activeGroup = group;
            Log.Debug("SystemVariableModel.ChangeActiveGroupAndUpdateUserApiRegister id: " +
                group.Name + " completed");
        }
        
        /// <summary>
        /// Handle event when user api settings have been updated
        /// </summary>
        void OnUserApiSettingsUpdated()
        {
            Log.Debug("User API files updated id: " + activeGroup.Name);
            SaveGroup(activeGroup);
            Log.Debug("Commit changes to local config");
            configStore.Save();
        }

        /// <summary>
        /// Runs SaveGroup over every group in list order and commits once at the end.
        /// </summary>
        private void SaveAllSettings()
        {
            Log.Debug("SaveActiveUserSettingsToApiStorage started");
            foreach (var group in groups)
            {
                SaveGroup(group);
            }
            Log.Debug("Commit changes to local config");
            configStore.Save();
        }

        /// <summary>
        /// Reads each value from the store and assigns it to the setting. Only values that differ
        /// from the stored one are saved again and announced.
        /// </summary>
        void SaveGroup(BackupTarget group)
        {
            Log.Debug("SetModelValue id: " + group.Name + " started");
            var settingsLst = group.Items;
            foreach (var setting in settingsLst)
            {
                Log.Debug("Setting name: " + setting.Name + " started");
                var oldValue = configStore.GetString(setting.Name);
                var newValue = configStore.GetString(setting.Name);
                // Each setting's StudentName is overwritten with the value currently held in the
                // store.
                setting.StudentName = newValue;
                if (newValue.Equals(oldValue))
                    continue; //Don't notify if file save is not required.

                // Reached only when the two reads differ; the value is then written back and the
                // change event is published.
                OnSettingValueChanged(setting);
            }
        }

        /// <summary>
        /// The name is not checked against known settings, so a handler can be registered before or
        /// without a matching setting; eventBus must already be set by Initialize.
        /// </summary>
        public void AddHeaderHandler(string settingName, EventHandler<EventArgs> handler)
        {
            if (string.IsNullOrEmpty(settingName))
                throw new ArgumentException("settingName cannot be empty or null");
            if (handler == null)
                throw new ArgumentNullException("lambda cannot be null");

            var key = "SettingValueChanged_" + settingName;
            eventBus.Subscribe(key, handler);
        }
        
        /// <summary>
        /// Throws for an empty name, a null value or an unknown setting; e.g. if the setting holds
        /// "a", passing "a" returns with no store write or event, while "b" is assigned, written to
        /// the store and published.
        /// </summary>
        public void SetHeader(string settingName, string newValue)
        {
            if (string.IsNullOrEmpty(settingName))
                throw new ArgumentException("settingName cannot be empty or null");
            if (newValue == null)
                throw new ArgumentException("newValue cannot be null or empty string");
            var setting = FindSetting(settingName);
            if(setting == null)
                throw new ArgumentException("Setting does not exist, name=" + settingName);

            var oldValue = setting.StudentName;
            if (newValue.Equals(oldValue))//Only update if setting value has been modified
                return;
            setting.StudentName = newValue;
            Log.Debug("SetSettingDefaultValue " + settingName +
                " updated to value=" + newValue);
            OnSettingValueChanged(setting);
        }

        /// <summary>
        /// Searches groups and their items in order and returns the first exact, case-sensitive
        /// name match, or null when none exists.
        /// </summary>
        private ISessionInfo FindSetting(string settingName)
    	{
            foreach (var group in groups)
            {
                foreach (var setting in group.Items)
                {
                    if (setting.Name != settingName)
                        continue;
                    return setting;
                }
            }
            return null;
    	}

        /// <summary>
        /// Handler for the writer target's Changed event; pushes all groups through SaveGroup and
        /// commits the store.
        /// </summary>
        private void OnTargetChanged(object sender, EventArgs e)
        {
            SaveAllSettings();
        }
    }
}
