/*
 * Declares the operations of a header container that holds a list of HeaderBase headers alongside
 * row data addressed by row and column index. Headers are found by position, by instance or by
 * type. The three XML binding header kinds each have their own lookup. Rows are read, written,
 * appended and translated through the same interface, with Commit and Rollback, Lock and Unlock,
 * and Seal for changing state.
 */
namespace App.Reporting
{
        public interface IHeaderContainer
        {
            void Reset();
            object[][] GetRawHeaders();
            System.Collections.Generic.IList<Analysis.HeaderBase> Headers { get; }
            Analysis.HeaderBase GetHeader(int index);
            int IndexOf(Analysis.HeaderBase header);
            int IndexOfType(System.Type type);
            void RemoveAt(int position);
            void Compact();
            void Sort();
            void Lock();
            void Unlock();
            void SetFlag(int index, bool flag);
            void SetEnabled(bool enabled);
            /// <summary>
            /// Returns a nullable int, so an implementation can report a row with no value as null
            /// instead of a sentinel number.
            /// </summary>
            System.Nullable<int> GetOptionalValue(int row);
            void SetValue(int row, int value);
            /// <summary>
            /// These lookups return an int index for a specific binding header object rather than a
            /// HeaderBase.
            /// </summary>
            int GetDeviceIdIndex(SelnoNia.Application_Core.XML.Binding.DeviceIDHeaderType deviceIdHeader);
            int GetVotingWeightIndex(SelnoNia.Application_Core.XML.Binding.VotingWeightHeaderType votingWeightHeader);
            int FindIndex(Analysis.HeaderBase header);
            int GetCustomIndex(SelnoNia.Application_Core.XML.Binding.CustomHeaderType customHeader);
            void Discard(int index);
            void AddNamed(string name, int position);
            /// <summary>
            /// SetHeaderPair and SetWeightedPair take the same two header types in opposite order,
            /// so a caller must match the parameter order of the method it calls.
            /// </summary>
            void SetHeaderPair(SelnoNia.Application_Core.XML.Binding.CustomHeaderType customHeader, SelnoNia.Application_Core.XML.Binding.VotingWeightHeaderType votingWeightHeader, int position);
            void SetWeightedPair(SelnoNia.Application_Core.XML.Binding.VotingWeightHeaderType votingWeightHeader, SelnoNia.Application_Core.XML.Binding.CustomHeaderType customHeader, int position);
            bool IsEmpty();
            HeaderSnapshot Snapshot();
            void Seal();
            IEventSource PrimaryCursor { get; }
            IEventSource SecondaryCursor { get; }
            int[] Ids {get;}
            int[] Weights {get;}
            int[] Offsets {get;}
            int Count {get;}
            int Capacity {get;}
            int Version {get;}
            /// <summary>
            /// Cells are typed as object, so a caller casts values read through GetItem.
            /// </summary>
            void SetItem(int row, int index, object value);
            object GetItem(int row, int index);
            int Length();
            int Revision();
            int Append(object[] values);
            int[] BuildIndices(System.Collections.Generic.List<object[]> rows);
            /// <summary>
            /// Commit and Rollback are declared as a pair; the interface states no order for
            /// calling them.
            /// </summary>
            void Commit();
            void Select(int row);
            int ResolveIndex(int row);
            int[] Translate(int[] rows);
            void MarkAll(int[] rows,bool flag);
            void Rollback();
            void SetNames(int row, int index, System.Collections.Generic.List<string> names);
            void ClearRange(int row, int index);
            bool IsReadOnly { get; set; }
        }

}
