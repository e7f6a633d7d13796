/*
 * Reads resources embedded in an assembly, either as the whole text or as an open stream. Both
 * public methods first turn a path-like name into a manifest resource name through
 * FormatResourceName.
 */
using System.IO;
using System.Reflection;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.Helpers {
    public static class ResourceHelper {
        public static string GetEmbeddedResource(string resourceName, Assembly assembly) {
            resourceName = FormatResourceName(assembly, resourceName);

            using (var resourceStream = assembly.GetManifestResourceStream(resourceName)) {
                if (resourceStream == null) {
                    // A name that matches no manifest resource gives null here rather than an
                    // exception.
                    return null;
                }

                using (var streamReader = new StreamReader(resourceStream)) {
                    return streamReader.ReadToEnd();
                }
            }
        }

        public static Stream GetEmbeddedResourceAsStream(string resourceName, Assembly assembly) {
            resourceName = FormatResourceName(assembly, resourceName);

            // The stream is returned open, so the caller must dispose it, and it is null when no
            // resource matches.
            return assembly.GetManifestResourceStream(resourceName);
        }

        private static string FormatResourceName(Assembly assembly, string resourceName) {
            // Prefixes the assembly's simple name and maps spaces to underscores and both slash
            // kinds to dots, so assembly Foo and "Rules/My File.xsl" give "Foo.Rules.My_File.xsl".
            return assembly.GetName().Name + "." + resourceName.Replace(" ", "_").Replace("\\", ".").Replace("/", ".");
        }
    }
}
