// Stands in for ACL's RecordMemberArray, from the maker's library that no registry serves.
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace ACL.Sys;

public class RecordMemberArray<T>(IList<T> items) : ReadOnlyCollection<T>(items)
{
    public override bool Equals(object? obj) => obj is RecordMemberArray<T> other && this.SequenceEqual(other);

    public override int GetHashCode() => this.Aggregate(0, (hash, item) => HashCode.Combine(hash, item));

    public class Converter : JsonConverter<RecordMemberArray<T>>
    {
        public override RecordMemberArray<T>? ReadJson(JsonReader reader, Type objectType, RecordMemberArray<T>? existingValue, bool hasExistingValue, JsonSerializer serializer)
            => serializer.Deserialize<T[]>(reader) is { } items ? new(items) : null;

        public override void WriteJson(JsonWriter writer, RecordMemberArray<T>? value, JsonSerializer serializer)
            => serializer.Serialize(writer, value?.ToArray());
    }
}
