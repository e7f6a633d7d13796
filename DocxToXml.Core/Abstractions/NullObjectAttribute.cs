using System;

namespace DocxToXml.Core.Abstractions
{
    /// <summary>
    /// Marks a class as the null object of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NullObjectAttribute : System.Attribute
    {
        public NullObjectAttribute(Type type)
        {
        }
    }
}
