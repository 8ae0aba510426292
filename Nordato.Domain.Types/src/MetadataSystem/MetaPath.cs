/*
 * Represents a dot-separated path as an immutable list of name segments, built either by parsing
 * text or from segments that are then rendered back to text. The text form is the only serialized
 * member and the basis of equality and hashing, which ignore case. Combining, taking the parent or
 * converting from a string each produce a new instance, and an invalid string raises
 * FormatException there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Nordato.Domain.Types.MetadataSystem
{
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/metadata")]
    public class MetaPath
    {
        private const string SubItemSeparator = ".";
        private const string SubItemSeparatorXpath = "\\.";
        private const string NamePart = "name";
        public const string NameRegularExpression = "^[a-zA-Z][a-zA-Z0-9]*$";
        /// <summary>
        /// A segment is any run of non-dot characters, so spaces and symbols pass; this is looser
        /// than the public NameRegularExpression.
        /// </summary>
        private const string NameRegex = "(?<name>[^.]+)";
        /// <summary>
        /// Each repetition of the named group adds a capture, so "a.b.c" yields captures a, b and
        /// c; empty segments as in "a..b" or ".a" make the match fail.
        /// </summary>
        private const string PathRegex = "^" + NameRegex + "(" + SubItemSeparatorXpath + NameRegex + ")*$";

        private static readonly Regex s_pathRegex =
            new Regex(PathRegex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex s_nameRegex =
            new Regex("^" + NameRegex + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Null only until FullPath is first assigned; that null state is what lets the setter run
        /// once.
        /// </summary>
        private string path;

        public ReadOnlyCollection<MetaPathSegment> Segments { get; internal set; }

        public bool IsEmpty { get { return path.Length == 0; } }

        /// <summary>
        /// Gives an empty path whose FullPath can no longer be set.
        /// </summary>
        public MetaPath()
        {
            path = String.Empty;
            Segments = new ReadOnlyCollection<MetaPathSegment>(new MetaPathSegment[0]);
        }

        public MetaPath(string path)
        {
            this.FullPath = path;
        }

        /// <summary>
        /// Used by ParentPath and TryParse; the text is rebuilt from the given segments.
        /// </summary>
        private MetaPath(IList<MetaPathSegment> segments)
        {
            this.Segments = new ReadOnlyCollection<MetaPathSegment>(segments);
            this.path = this.ToPathString();
        }

        [DataMember]
        public string FullPath
        {
            get { return path; }
            set
            {
                // Set-once guard: the string constructor assigns here while path is still null,
                // and so does a data-contract deserializer, which skips constructors.
                if (path != null)
                {
                    throw new InvalidOperationException("Cannot set FullPath after it's been initialized");
                }

                path = value;

                IList<MetaPathSegment> result;
                if (TryParse(path, out result))
                {
                    this.Segments = new ReadOnlyCollection<MetaPathSegment>(result);
                }
                else
                {
                    throw new FormatException(value);
                }
                // Normalizes the stored text from the segments; null or whitespace input ends up
                // as the empty string.
                path = ToPathString();
            }
        }

        /// <summary>
        /// Name of the last segment, or null for an empty path.
        /// </summary>
        public string Name
        {
            get {
                return this.Segments.Select(segment => segment.Name).LastOrDefault();
            }
        }

        /// <summary>
        /// Returns the first Count-1 segments as a new path: "a.b.c" gives "a.b", while a
        /// one-segment or empty path gives null.
        /// </summary>
        public MetaPath ParentPath
        {
            get
            {
                int cur = 0;
                var max = Segments.Count - 1;
                var pathParts = Segments.TakeWhile(n => cur++ < max).ToList();
                if(pathParts.Count == 0)
                {
                    return null;
                }
                return new MetaPath(pathParts.ToList());
            }
        }

        /// <summary>
        /// Null or whitespace counts as success with no segments; a failed match sets result to
        /// null.
        /// </summary>
        private static bool TryParse(string path, out IList<MetaPathSegment> result)
        {
            result = new List<MetaPathSegment>();
            if (string.IsNullOrWhiteSpace(path))
            {
                return true;
            }
            var match = s_pathRegex.Match(path);
            if (match.Success)
            {
                var segments = new List<MetaPathSegment>();
                foreach (Capture capture in match.Groups[NamePart].Captures)
                {
                    segments.Add(new MetaPathSegment { Name = capture.Value });
                }
                result = segments;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Never throws: any exception while parsing or building ends in false with a null result.
        /// </summary>
        public static bool TryParse(string path, out MetaPath result)
        {
            try
            {
                IList<MetaPathSegment> segments;
                if (TryParse(path, out segments))
                {
                    result = new MetaPath(segments);
                    return true;
                }
                result = null;
                return false;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Throws FormatException for text the path pattern rejects.
        /// </summary>
        public static implicit operator MetaPath(string path)
        {
            return new MetaPath(path);
        }

        private string ToPathString()
        {
            var builder = new StringBuilder();
            for (int i = 0; i < Segments.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(SubItemSeparator);
                }
                builder.Append(Segments[i].FullSegment);
            }
            return builder.ToString();
        }

        public override string ToString()
        {
            return path;
        }

        public MetaPath Append(MetaPath b)
        {
            return Combine(this, b);
        }

        /// <summary>
        /// Joins the rendered texts and parses the result again; the dot is added only when both
        /// sides are non-empty, so "a" + "" is "a" and "a" + "b.c" is "a.b.c".
        /// </summary>
        public static MetaPath Combine(MetaPath a, MetaPath b)
        {
            return new MetaPath(a.ToPathString() + (a.IsEmpty || b.IsEmpty ? string.Empty : SubItemSeparator) + b.ToPathString());
        }

        public static MetaPath operator +(MetaPath a, MetaPath b)
        {
            return Combine(a, b);
        }

        /// <summary>
        /// A string argument is compared with the stored text directly, without parsing, using
        /// ordinal case-insensitive comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var text = obj as string;
            MetaPath other;
            if ((other = obj as MetaPath) != null)
            {
                return string.Equals(path, other.path, StringComparison.OrdinalIgnoreCase);
            }
            return text != null && string.Equals(path, text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses the same case-insensitive comparer as Equals, so paths that differ only in case
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(path);
        }

        /// <summary>
        /// Writes the stored text under the key "path".
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("path", path);
        }

        /// <summary>
        /// Accepts any non-empty text without a dot, such as "a b", but not "a.b" or "".
        /// </summary>
        public static bool IsValidName(string name)
        {
            return s_nameRegex.Match(name).Success;
        }

        public bool EqualsString(string pathToCheck)
        {
            return string.Equals(path, pathToCheck, StringComparison.OrdinalIgnoreCase);
        }
    }
}
