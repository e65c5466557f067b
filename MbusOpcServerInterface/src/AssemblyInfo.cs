using System;
using System.Reflection;

namespace MbusOpcServerInterface
{
    /// <summary>
    /// The program's version and copyright, read from the assembly's own attributes; an attribute the
    /// assembly lacks reads as "".
    /// </summary>
    public static class AssemblyInfo
    {
        public static string FileVersion
        {
            get
            {
                AssemblyFileVersionAttribute attribute = Read<AssemblyFileVersionAttribute>();
                return attribute == null ? "" : attribute.Version;
            }
        }

        public static string Copyright
        {
            get
            {
                AssemblyCopyrightAttribute attribute = Read<AssemblyCopyrightAttribute>();
                return attribute == null ? "" : attribute.Copyright;
            }
        }

        private static T Read<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(typeof(AssemblyInfo).Assembly, typeof(T));
        }
    }
}
