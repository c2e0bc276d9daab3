/*
 * Holds the program's XML documents for project, plug-ins, plug-in manager and settings in static
 * fields, each paired with the path it was loaded from so the matching save writes back there. A
 * Load_ call must succeed before its Save_ call, since saving uses the stored document and path.
 * Every load and save catches any exception and returns false instead. A static case-folding hash
 * maps page names to integer ids, with a reverse lookup by id.
 */
using System;
using System.Collections;
using System.Xml;
/// All data related to project is stored 'statically'
/// to allow all scripts access to query/save data easily.
namespace Minotor.easyGen
{
    /// <summary>
    /// Summary description for Preq.
    /// </summary>
    public class Preq
    {
        public static bool Testing = false;

        public Preq()
        {
        }


        #region Project vars/methods

        private static XmlDocument projectDom;
        private static string projectFilename;

        public static bool Load_ProjectDom(string filename)
        {
            try
            {
                // The new document is assigned before Load runs, so if loading throws, projectDom
                // is left as an empty document while projectFilename keeps the previous path.
                projectDom = new XmlDocument();
                // A null resolver stops Load from fetching external resources such as DTDs or
                // external entities.
                projectDom.XmlResolver = null;
                projectDom.Load(filename);
                // The path is stored only after a successful load, so Save_ProjectDom targets the
                // last path that loaded.
                projectFilename = filename;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        public static bool Save_ProjectDom()
        {
            try
            {
                // Each "%20" in the stored path becomes a space before saving, so
                // "My%20Project.xml" is written as "My Project.xml". If nothing was loaded,
                // projectFilename is null, Replace throws, and false is returned.
                projectDom.Save(projectFilename.Replace("%20", " "));
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static XmlDocument ProjectDom
        {
            get { return projectDom; }
            // Setting the document leaves projectFilename unchanged, so a later save writes the
            // new document to the last loaded path.
            set { projectDom = value; }
        }
        #endregion

        #region PlugIns vars/methods
        private static XmlDocument plugInsDom;
        private static string plugInsFilename;

        public static bool Load_PlugInsDom(string filename)
        {
            try
            {
                plugInsDom = new XmlDocument();
                plugInsDom.XmlResolver = null;
                plugInsDom.Load(filename);
                plugInsFilename = filename;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        public static bool Save_PlugInsDom()
        {
            try
            {
                // Unlike the project save, the path is used exactly as it was passed to
                // Load_PlugInsDom.
                plugInsDom.Save(plugInsFilename);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static XmlDocument PlugInsDom
        {
            get { return plugInsDom; }
            set { plugInsDom = value; }
        }
        #endregion

        #region PlugInManager vars/methods
        private static XmlDocument plugInManagerDom;
        private static string plugInManagerFilename;

        public static bool Load_PlugInManagerDom(string filename)
        {
            try
            {
                plugInManagerDom = new XmlDocument();
                plugInManagerDom.XmlResolver = null;
                plugInManagerDom.Load(filename);
                plugInManagerFilename = filename;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        public static bool Save_PlugInManagerDom()
        {
            try
            {
                plugInManagerDom.Save(plugInManagerFilename);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static XmlDocument PlugInManagerDom
        {
            get { return plugInManagerDom; }
            set { plugInManagerDom = value; }
        }
        #endregion

        #region General Settings vars/methods
        private static XmlDocument settingsDom;
        private static string settingsFilename;

        public static bool Load_SettingsDom(string filename)
        {
            try
            {
                settingsDom = new XmlDocument();
                settingsDom.XmlResolver = null;
                settingsDom.Load(filename);
                settingsFilename = filename;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        public static bool Save_SettingsDom()
        {
            try
            {
                // Returns false if Load_SettingsDom never succeeded, because settingsFilename is
                // still null.
                settingsDom.Save(settingsFilename);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static XmlDocument SettingsDom
        {
            get { return settingsDom; }
            set { settingsDom = value; }
        }
        #endregion

        #region PageNames hash
        /// <summary>
        /// All keys pass through the lowercasing overrides, so "Home" and "home" refer to the same
        /// entry.
        /// </summary>
        private static LowerCaseHash pageNames = new LowerCaseHash();

        public static LowerCaseHash PageNames
        {
            get { return pageNames; }
            set { pageNames = value; }
        }


        /// <summary>
        /// Scans every key and returns the first whose value equals id, in lowercase form, or null
        /// if none matches. Enumeration order is not fixed, so with duplicate ids the key returned
        /// can vary. A value that is not a boxed int makes the cast throw.
        /// </summary>
        public static string GetPageName(int id)
        {
            foreach (string key in pageNames.Keys)
            {
                if ((int)pageNames[key] == id)
                {
                    return key;
                }
            }
            return null;
        }
        #endregion

    }

    /// <summary>
    /// LowerCaseHash overrides Hashtable to force to lowercase any string keys.
    /// This is because VBScript code is case-insensitive. So this test should
    /// succeed:
    /// (Hashtable)defaultExtensions.Contains("txt");
    /// </summary>
    public class LowerCaseHash : Hashtable
    {
        /// <summary>
        /// ToString on the key means a null key throws before reaching the base table, and
        /// non-string keys are stored as lowercase strings, so the integer 5 is stored as "5".
        /// </summary>
        public override void Add(object key, object value)
        {
            base.Add(key.ToString().ToLower(), value);
        }
        public override bool Contains(object key)
        {
            return base.Contains(key.ToString().ToLower());
        }
        /// <summary>
        /// The getter returns null for an absent key, and the setter adds the key or overwrites an
        /// existing one.
        /// </summary>
        public override object this[object key]
        {
            get { return base[key.ToString().ToLower()]; }
            set { base[key.ToString().ToLower()] = value; }
        }
    }
}
