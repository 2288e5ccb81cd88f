using System;
using System.Collections.Generic;
using System.Linq;
namespace App.Reporting {
    public class ItemSet {
        private string name;
        private string code;
        private int level;
        /// <summary>
        /// Holds the accepted ids in insertion order; Add checks Contains first, so the list never
        /// holds a duplicate and every entry is at least 1.
        /// </summary>
        private IList<int> ids = new List<int>();

        /// <summary>
        /// A null name or code or a negative level is rejected; a level of 0 is accepted.
        /// </summary>
        public ItemSet(string name, string code, int level) {
            if (name == null)
                throw new ArgumentException(StringResources.ReadString(67418));
            if (code == null)
                throw new ArgumentException(StringResources.ReadString(67471));
            if (level < 0)
                throw new ArgumentException(
                  StringResources.ReadString(67524) + level + StringResources.ReadString(51792));
            this.name = name;
            this.code = code;
            this.level = level;
        }

        public void Add(int id) {
            if (id < 1)
                throw new ArgumentException(
                  StringResources.ReadString(67208) + id + StringResources.ReadString(67263));
            // A duplicate id is ignored rather than rejected.
            if (!Contains(id))
                ids.Add(id);
        }

        /// <summary>
        /// Each element goes through Add, so a bad element throws partway: for {3, 0, 5}, 3 is
        /// added, 0 throws, and 5 is never reached.
        /// </summary>
        public void AddRange(int[] ids) {
            if (ids == null)
                throw new ArgumentException(StringResources.ReadString(67306));
            foreach (int e in ids)
                Add(e);
        }

        public void Remove(int id) {
            if (id < 1)
                throw new ArgumentException(
                  StringResources.ReadString(67208) + id + StringResources.ReadString(67263));
            // Removing an id that is not present does nothing.
            ids.Remove(id);
        }

        public void RemoveRange(int[] ids) {
            if (ids == null)
                throw new ArgumentNullException(
                  StringResources.ReadString(67379),
                  StringResources.ReadString(3515));
            // As in AddRange, an invalid element stops the loop after the earlier ids are already
            // removed.
            foreach (int e in ids)
                Remove(e);
        }

        public int[] Ids {
            get {
                // Returns a new array each call, so changing it does not change the set.
                return ids.ToArray();
            }
        }

        public string Name {
            get {
                return name;
            }
            // Name can change after construction, but Code and Level cannot.
            set {
                if (value == null)
                    throw new ArgumentException(StringResources.ReadString(67418));

                name = value;
            }
        }

        public string Code {
            get {
                return code;
            }
        }

        public int Level {
            get {
                return level;
            }
        }

        public bool Contains(int id) {
            if (id < 1)
                throw new ArgumentException(
                  StringResources.ReadString(67208) + id + StringResources.ReadString(67263));
            return ids.Contains(id);
        }

        public bool ContainsAny(int[] ids) {
            if (ids == null)
                throw new ArgumentNullException(
                  StringResources.ReadString(67379),
                  StringResources.ReadString(3515));
            // The ids passed in are not checked, so zero or negative values simply never match.
            // For a set {2, 4}, {4, 9} gives true, and an empty array gives false.
            return this.ids.Intersect(ids).Count() > 0;
        }

        public override string ToString() {
            return name;
        }

    }
}
