using System;
using System.IO;
using System.Runtime.Serialization;

public static class ObjectCopier
{
    /// <summary>
    /// Perform a deep Copy of the object.
    /// </summary>
    /// <typeparam name="T">The type of object being copied.</typeparam>
    /// <param name="source">The object instance to copy.</param>
    /// <returns>The copied object.</returns>
    public static T Clone<T>(T source)
    {
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        // Don't serialize a null object, simply return the default for that object
        if (Object.ReferenceEquals(source, null))
        {
            return default(T);
        }

        // The serializer is built from the runtime type rather than T, so a derived instance held
        // through a base-typed variable round-trips as its own type.
        DataContractSerializer serializer = new DataContractSerializer(source.GetType());
        Stream stream = new MemoryStream();
        using (stream)
        {
            serializer.WriteObject(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
            // The position is rewound because WriteObject leaves it at the end of the stream, and
            // reading from there would find no data.
            return (T)serializer.ReadObject(stream);
        }
    }
}
