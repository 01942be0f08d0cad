/*
 * Groups shared helpers: one logger built in the static constructor that LogException forwards to,
 * a recursive type-compatibility check, and a lookup that reads one appSettings value straight
 * from the configuration file's XML.
 */
namespace CoreUtilities
{
    using TORREBEX.Log;
    using System;
    using System.Xml;
    using System.Linq;

    internal static class AppUtilities
    {
        private static HsLogger logger;

        static AppUtilities()
        {
            logger = new HsLogger(HSLogType.ASYN_ONLY);
            logger.SetLogDir(@"Logs\Exception");
            logger.SetUserName("System");
        }

        /// <summary>
        /// 保存於資料夾File:\\Logs\Exception
        /// </summary>
        internal static void LogException(Exception ex, string desc = null) => logger.LogException(ex, desc, HSLogFormat.DETAIL);

        /// <summary>
        /// Climbs the base-type chain by recursion until it reaches targetType or a type with no
        /// BaseType. For example, C : B : A checked against A matches on the recursive call for B.
        /// targetType must not be null, since IsInterface is read before anything else.
        /// </summary>
        internal static bool IsSubclassOrImplements(Type type, Type targetType)
        {
            if (type == null) return false;
            if (targetType.IsInterface)
            {
                // Interfaces are matched by type, so only an interface assignable to the target
                // (same interface and type arguments, or a variant of them) counts as implemented.
                if (type.GetInterfaces().Any(s => targetType.IsAssignableFrom(s))) return true;
            }
            if (type == targetType) return true;
            if (type.BaseType == null) return false;
            Type objBaseType = type.BaseType;
            if (objBaseType == targetType) return true;
            if (IsSubclassOrImplements(objBaseType, targetType)) return true;
            return false;
        }

        internal static string GetAppSetting(string key)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With a null resolver, Load does not fetch external resources such as DTDs.
                doc.XmlResolver = null;
                doc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                // The file is reloaded on every call. Only the first appSettings element under the
                // root is scanned, and an empty string comes back when no entry matches.
                foreach (XmlNode section in doc.DocumentElement)
                {
                    if (section.Name.Equals("appSettings"))
                    {
                        foreach (XmlNode iXmlNode in section.ChildNodes)
                        {
                            // Matching goes by attribute position, not name: the first attribute
                            // is compared with key and the second is returned.
                            if (iXmlNode.Name.Equals("add") && iXmlNode.Attributes[0].Value.Equals(key))
                            {
                                return iXmlNode.Attributes[1].Value;
                            }
                        }
                        break;
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
