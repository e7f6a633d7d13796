using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace DocxToXml.Core.Docx.Extensions
{
    public static class GenericExtensions
    {
        /// <summary>
        ///     Creates a deep copy of an object through binary serialization. Objects need to be marked as serializable
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="source">Object to copy</param>
        /// <returns>Object copy</returns>
        public static T DeepClone<T>(this T source) where T : ISerializable
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, source);
                // Serialize leaves the position at the end of the stream, so without rewinding,
                // Deserialize finds no data to read and throws.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
