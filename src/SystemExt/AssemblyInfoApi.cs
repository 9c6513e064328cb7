/*
 * Reads version numbers, assembly attributes, the type library GUID and the file name, either from
 * the running program's entry assembly when no path is given or from the assembly file at the
 * given path. The attribute getters share one generic helper that loads the assembly and applies a
 * per-attribute selector, and the display-text methods combine the title with a version string.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DotNet.Utils.SystemExt
{
    public static class AssemblyInfoApi
    {


        public static string GetSoftwareVersion(string executableFilePath = null)
        {
            Version version = executableFilePath == null ? Assembly.GetEntryAssembly().GetName().Version : AssemblyName.GetAssemblyName(executableFilePath).Version;
            return String.Format("{0}.{1}", GetSoftwareVersionShort(executableFilePath), version.Revision);
        }

        public static string GetSoftwareVersionShort(string executableFilePath = null)
        {
            Version version = executableFilePath == null ? Assembly.GetEntryAssembly().GetName().Version : AssemblyName.GetAssemblyName(executableFilePath).Version;
            // Major.Minor.Build, dropping the revision.
            return String.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }


        /// <summary>
        /// Each selector picks one string property from its attribute type and is passed to
        /// GetAssemblyAttribute.
        /// </summary>
        static Func<AssemblyProductAttribute, string> selectProduct = a => a.Product;
        public static string GetApplicationName(string executableFilePath = null)
        {


            return GetAssemblyAttribute<AssemblyProductAttribute>(selectProduct, executableFilePath);
        }

        static Func<AssemblyCompanyAttribute, string> selectCompany = a => a.Company;
        public static string GetApplicationPublisher(string executableFilePath = null)
        {
            return GetAssemblyAttribute<AssemblyCompanyAttribute>(selectCompany, executableFilePath);
        }

        static Func<AssemblyTitleAttribute, string> selectTitle = a => a.Title;
        public static string GetApplicationTitle(string executableFilePath = null)
        {
            return GetAssemblyAttribute<AssemblyTitleAttribute>(selectTitle, executableFilePath);
        }

        public static string GetApplicationGuid(string executableFilePath = null)
        {
            Assembly assembly = GetAssembly(executableFilePath);
            // Returns the assembly's type library GUID as a string in the default hyphenated
            // format.
            return Marshal.GetTypeLibGuidForAssembly(assembly).ToString();
        }

        static Func<AssemblyCopyrightAttribute, string> selectCopyright = a => a.Copyright;
        public static string GetApplicationCopyright(string executableFilePath = null)
        {
            return GetAssemblyAttribute<AssemblyCopyrightAttribute>(selectCopyright, executableFilePath);
        }

        public static string GetAssemblyName(string executableFilePath = null)
        {
            Assembly assembly = GetAssembly(executableFilePath);

            // File name with extension, taken from the assembly's location on disk.
            return System.IO.Path.GetFileName(assembly.Location);
        }


        private static string GetAssemblyAttribute<T>(Func<T, string> value, string executableFilePath = null) where T : Attribute
        {
            Assembly assembly = GetAssembly(executableFilePath);

            // Looks up one instance of T on the assembly; the selector then reads the string from
            // it.
            T attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return value.Invoke(attribute);

        }

        private static Assembly GetAssembly(string executableFilePath = null)
        {
            // A given path is loaded with LoadFrom, so the attribute, GUID and name methods load
            // that file into the process.
            return (executableFilePath == null) ? Assembly.GetEntryAssembly() : Assembly.LoadFrom(executableFilePath);
        }


        public static String GetNameVersionText()
        {
            string versionSoftware = "v" + GetSoftwareVersion(null);
            string appName = GetApplicationTitle(null);

            return String.Format("{0} {1}", appName, versionSoftware);
        }


        public static String GetNameShortVersionText()
        {
            string versionSoftware = "v" + GetSoftwareVersionShort(null);
            string appName = GetApplicationTitle(null);

            return String.Format("{0} {1}", appName, versionSoftware);
        }

        public static String GetNameVersionTextWithDate(string executableFilePath = null)
        {

            string version = GetSoftwareVersion(executableFilePath);
            string appName = GetApplicationTitle(executableFilePath);

            // Same text as GetNameVersionText but for an optional path; the result holds only
            // title and version.
            return String.Format("{0} v{1}", appName, version);
        }

        public static String GetNameShortVersionTextWithDate(string executableFilePath = null)
        {

            string version = GetSoftwareVersionShort(executableFilePath);
            string appName = GetApplicationTitle(executableFilePath);

            return String.Format("{0} v{1}", appName, version);
        }
    }
}
