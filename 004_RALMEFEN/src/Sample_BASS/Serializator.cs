/*
 * Writes an object graph to a file and reads it back with one shared BinaryFormatter. The
 * formatter's binder decides, type by type, what a file may create on reading. Serialize
 * overwrites the target, and Deserialize casts the root to the requested type. Both log a
 * SerializationException to the console and rethrow it, so callers such as ShowFilesystem.LoadShow
 * can catch it and try another format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Sample_BASS
{
    public static class Serializator
    {
        private static BinaryFormatter _bin = new BinaryFormatter { Binder = new OwnTypesBinder() };

        /// <summary>
        /// A file read back may name only the program's own types, lists and collections of them,
        /// and plain values; any other type is refused before it is made.
        /// </summary>
        private sealed class OwnTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // throwOnError is true, so a name that does not resolve fails here, before the
                // allow check.
                Type type = Type.GetType(typeName + ", " + assemblyName, true);
                if (!Allowed(type)) throw new SerializationException("Type not allowed: " + type.FullName);
                return type;
            }

            private static bool Allowed(Type type)
            {
                // Arrays and generic arguments are checked recursively, and the DeclaringType test
                // also admits types nested in ObservableCollection<>. List<DataPoint> and int[]
                // pass, while Dictionary<string, int> is refused because its definition is neither
                // List<> nor ObservableCollection<>.
                if (type.IsArray) return Allowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    return (definition == typeof(List<>) || definition == typeof(ObservableCollection<>) || definition.DeclaringType == typeof(ObservableCollection<>))
                        && type.GetGenericArguments().All(Allowed);
                }
                return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan)
                    || type.Assembly == typeof(Serializator).Assembly || type.Assembly == typeof(WPFSoundVisualizationLib.DataPoint).Assembly;
            }
        }

        public static void Serialize(string pathOrFileName, object objToSerialise)
        {
            // FileMode.Create truncates an existing file before writing, so a failed write leaves
            // it emptied or partial.
            using (Stream stream = File.Open(pathOrFileName, FileMode.Create))
            {
                try
                {
                    _bin.Serialize(stream, objToSerialise);
                }
                catch (SerializationException ex)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + ex.Message);
                    throw;
                }
            }
        }

        public static T Deserialize<T>(string pathOrFileName)
        {
            T objReadFromDisk;
            using (Stream stream = File.Open(pathOrFileName, FileMode.Open))
            {
                try
                {
                    // Only SerializationException is caught here. A wrong root type throws
                    // InvalidCastException and a missing file throws FileNotFoundException, and
                    // both reach the caller unlogged.
                    objReadFromDisk = (T)_bin.Deserialize(stream);
                }
                catch (SerializationException ex)
                {
                    Console.WriteLine("Failed to deserialize. Reason: " + ex.Message);
                    throw;
                }
            }
            return objReadFromDisk;
        }
    }
}
