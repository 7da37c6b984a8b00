/*
 * Persists per-dialog UI state under the current user's registry: grid column visibility, order
 * and width, plus named dialog properties, all kept under a Forms subkey of the path from
 * IDefaultsProvider. Every value is written as a string and parsed back to bool, int or double on
 * load, with the caller's current value as the fallback whenever a key or value is missing or a
 * parse fails. Saves quietly return when the root key cannot be opened. String and boolean server
 * preferences skip the registry and go through the provider's options reader and writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Melnotro.ProjectDialogs.Interfaces;
using Microsoft.Win32;

namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
    public class UISettingsManager : IUISettingsManager
    {
        /// <summary>
        /// Subkey under the application's registry root that groups all dialog settings; columns
        /// live under Forms\dialog\grid\Column_field and dialog properties under Forms\dialog.
        /// </summary>
        private const string FormsRelativeKeyName = "Forms";
        private readonly IDefaultsProvider defaultsProvider;
        public UISettingsManager(IDefaultsProvider defaultsProvider)
        {
            this.defaultsProvider = defaultsProvider;
        }
        #region Columns settings

        public void SaveColumnsState(IEnumerable<IColumnViewModel> columns, string dialogName, string gridName)
        {
            // The root is opened writable and must already exist; CreateSubKey below then creates
            // any missing part of the Forms path.
            using (var rootKey = Registry.CurrentUser.OpenSubKey(defaultsProvider.GetDesignExplorerRegistryPath(), true))
            {
                if (rootKey == null)
                    return;

                // Path.Combine joins with backslashes, which are also the registry's separator,
                // giving for example Forms\Open\Files for dialog Open and grid Files.
                var keyName = Path.Combine(FormsRelativeKeyName, dialogName, gridName);

                using (var dialogGridStateKey = rootKey.CreateSubKey(keyName))
                {
                    if (dialogGridStateKey == null)
                        return;
                    foreach (var column in columns)
                        SaveColumnStateToGridKey(column, dialogGridStateKey);
                }
            }
        }

        public void LoadColumnsState(IEnumerable<IColumnViewModel> columns, string dialogName, string gridName)
        {
            // Loading opens the whole path read-only in one call, so nothing is created when
            // settings were never saved.
            var keyName = Path.Combine(defaultsProvider.GetDesignExplorerRegistryPath(), FormsRelativeKeyName, dialogName, gridName);
            using (var dialogGridStateKey = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (dialogGridStateKey == null)
                    return;

                foreach (var column in columns)
                    LoadColumnStateFromGridKey(column, dialogGridStateKey);
            }
        }

        private static void SaveColumnStateToGridKey(IColumnViewModel column, RegistryKey gridKey)
        {
            // One subkey per column, named from FieldName, so two columns with the same field name
            // share their stored state.
            using (var columnKey = gridKey.CreateSubKey("Column_" + column.FieldName))
            {
                if (columnKey == null)
                    return;
                // Only visibility, visible index and width are stored; sort order and group index
                // are not saved here.
                SetValue(columnKey, nameof(column.Visible), column.Visible);
                SetValue(columnKey, nameof(column.VisibleIndex), column.VisibleIndex);
                SetValue(columnKey, nameof(column.Width), column.Width);
            }
        }

        private static void LoadColumnStateFromGridKey(IColumnViewModel column, RegistryKey gridKey)
        {
            using (var columnKey = gridKey.OpenSubKey("Column_" + column.FieldName))
            {
                if (columnKey == null)
                    return;
                // Each current value serves as the fallback, so a missing or unparsable entry
                // leaves that setting unchanged.
                column.Visible = GetValueOrDefault(columnKey, nameof(column.Visible), column.Visible);
                column.VisibleIndex = GetValueOrDefault(columnKey, nameof(column.VisibleIndex), column.VisibleIndex);
                column.Width = GetValueOrDefault(columnKey, nameof(column.Width), column.Width);
            }
        }

        #endregion

        #region Common Properties

        public void SaveDialogProperties(object source, string dialogName, params string[] propertyNames)
        {
            using (var rootKey = Registry.CurrentUser.OpenSubKey(defaultsProvider.GetDesignExplorerRegistryPath(), true))
            {
                if (rootKey == null)
                    return;

                var keyName = Path.Combine(FormsRelativeKeyName, dialogName);
                using (var dialogKey = rootKey.CreateSubKey(keyName))
                {
                    if (dialogKey == null)
                        return;
                    foreach (var propertyName in propertyNames)
                    {
                        // Each name must be a public property of the source's runtime type; its
                        // value is stored through SetValue, that is, as text.
                        var propValue = source.GetType().GetProperty(propertyName).GetValue(source);
                        SetValue(dialogKey, propertyName, propValue);
                    }
                }
            }
        }

        public void LoadDialogProperties(object target, string dialogName, params string[] propertyNames)
        {
            using (var rootKey = Registry.CurrentUser.OpenSubKey(defaultsProvider.GetDesignExplorerRegistryPath(), true))
            {
                if (rootKey == null)
                    return;

                var keyName = Path.Combine(FormsRelativeKeyName, dialogName);
                using (var dialogKey = rootKey.OpenSubKey(keyName))
                {
                    if (dialogKey == null)
                        return;
                    foreach (var propertyName in propertyNames)
                    {
                        var prop = target.GetType().GetProperty(propertyName);
                        // The property's current value is the fallback and its declared type picks
                        // the parser; for types other than bool, int and double the stored string
                        // is assigned as read.
                        var defaultValue = prop.GetValue(target);
                        var propValue = GetValueOrDefault(dialogKey, propertyName, defaultValue, prop.PropertyType);
                        prop.SetValue(target, propValue);
                    }
                }
            }
        }

        public void SaveProperty(string dialogName, string propertyName, string propertyValue)
        {
            using (var rootKey = Registry.CurrentUser.OpenSubKey(defaultsProvider.GetDesignExplorerRegistryPath(), true))
            {
                if (rootKey == null)
                    return;

                var keyName = Path.Combine(FormsRelativeKeyName, dialogName);
                using (var dialogKey = rootKey.CreateSubKey(keyName))
                {
                    if (dialogKey == null)
                        return;
                    SetValue(dialogKey, propertyName, propertyValue);
                }
            }
        }

        public string LoadProperty(string dialogName, string propertyName, string defaultValue)
        {
            using (var rootKey = Registry.CurrentUser.OpenSubKey(defaultsProvider.GetDesignExplorerRegistryPath(), true))
            {
                if (rootKey == null)
                    return defaultValue;

                var keyName = Path.Combine(FormsRelativeKeyName, dialogName);
                using (var dialogKey = rootKey.OpenSubKey(keyName))
                {
                    if (dialogKey == null)
                        return defaultValue;
                    // For string values the read text is returned unchanged, or defaultValue when
                    // the value is absent.
                    return GetValueOrDefault(dialogKey, propertyName, defaultValue);
                }
            }
        }

        #endregion

        #region Common Properties: server preferences

        public string LoadStringFromServerPreferences(string sectionName, string valueName, string defaultValue)
        {
            // Server preferences do not touch the registry; reads and writes go to the options
            // reader and writer the defaults provider hands out on each call.
            return defaultsProvider.GetOptionsReader().ReadString(sectionName, valueName, defaultValue);
        }

        public void SaveStringToServerPreferences(string sectionName, string valueName, string value)
        {
            defaultsProvider.GetOptionsWriter().WriteString(sectionName, valueName, value);
        }

        public bool LoadBooleanFromServerPreferences(string sectionName, string valueName, bool defaultValue) {
            return defaultsProvider.GetOptionsReader().ReadBoolean(sectionName, valueName, defaultValue);
        }

        public void SaveBooleanToServerPreferences(string sectionName, string valueName, bool value) {
            defaultsProvider.GetOptionsWriter().WriteBoolean( sectionName, valueName, value );
        }

        #endregion

        #region Read/Write registry helper methods

        /// <summary>
        /// Typed wrapper: the boxed result is cast to T, matching the parser chosen for typeof(T)
        /// or the default that was passed in.
        /// </summary>
        private static T GetValueOrDefault<T>(RegistryKey key, string valueName, T defaultValue)
        {
            return (T)GetValueOrDefault(key, valueName, defaultValue, typeof(T));
        }

        private static object GetValueOrDefault(RegistryKey key, string valueName, object defaultValue, Type valueType)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            try
            {
                // The default is turned into text so Registry.GetValue can return it when the
                // value name is absent; a null default stays null.
                string stringVal = null;
                if(defaultValue!=null)
                {
                    stringVal = defaultValue.ToString();
                }

                // Reads by the key's full name, so the lookup reopens the key from its hive path;
                // Registry.GetValue gives null if that key is gone and the supplied default if
                // only the value is missing.
                var readValue = Registry.GetValue(key.Name, valueName, stringVal);
                // A value stored as anything but a string fails this cast and lands in the catch,
                // as does any failed parse, and both return defaultValue. Example: stored text
                // True with valueType bool gives true, while abc gives defaultValue.
                var readStringValue = (String)readValue;
                if (valueType == typeof(bool))
                    return bool.Parse(readStringValue);
                if (valueType == typeof(int))
                    return int.Parse(readStringValue);
                if (valueType == typeof(double))
                    return double.Parse(readStringValue);
                return readValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        private static void SetValue<T>(RegistryKey key, string valueName, T value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            // Every value is stored as a string value; Registry.SetValue converts the object with
            // ToString, so true becomes True and a double is written as the current culture prints
            // it.
            Registry.SetValue(key.Name, valueName, value, RegistryValueKind.String);
        }

        #endregion
    }
}
