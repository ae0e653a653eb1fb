/*
 * Keeps graph members in a linked chain with a head, a tail and a count, and gives each appended
 * member its position as a numeric ID. Any removal except RemoveLast marks the IDs stale until
 * UpdateNumIDs renumbers them from the head.
 */
namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout {
    internal class HGraphMemberList {
        internal HGraphMemberList() {
            _first = null;
            _last = null;
            _size = 0;
            _IDsUpToDate = true;
        }

        internal virtual HGraphMember GetFirst() {
            return _first;
        }

        internal virtual HGraphMember GetLast() {
            return _last;
        }

        internal virtual int GetSize() {
            return _size;
        }

        internal virtual bool Contains(HGraphMember obj) {
            // A null member yields false; otherwise the member checks itself against the chain
            // starting at _first.
            return obj != null && obj.IsContainedIn(_first);
        }

        internal virtual bool IsIDsUpToDate() {
            return _IDsUpToDate;
        }

        internal virtual void Add(HGraph owner, HGraphMember obj) {
            if (_last != null) {
                obj.InsertAfter(owner, _last);
                _last = obj;
            }
            else {
                obj.InsertBefore(owner, null);
                _first = _last = obj;
            }

            // The ID is the count before appending, so a third member gets 2.
            obj.SetNumID(_size);
            _size++;
        }

        internal virtual void Remove(HGraphMember obj) {
            // Head and tail move to obj's neighbours before obj.Remove() runs.
            if (_first == obj)
                _first = (HGraphMember)obj.GetNext();

            if (_last == obj)
                _last = (HGraphMember)obj.GetPrev();

            obj.Remove();
            _size--;
            _IDsUpToDate = false;
        }

        internal virtual void RemoveLast() {
            // Dropping the tail leaves the other IDs at 0..size-1, so the earlier flag is
            // restored.
            bool saveInvalidated = _IDsUpToDate;
            Remove(_last);
            _IDsUpToDate = saveInvalidated;
        }

        internal virtual void UpdateNumIDs() {
            if (!_IDsUpToDate) {
                int i = 0;
                for (HGraphMember cur = _first; cur != null; cur = (HGraphMember)cur.GetNext())
                    cur.SetNumID(i++);

                _IDsUpToDate = true;
            }
        }

        HGraphMember _first;
        HGraphMember _last;
        int _size;
        bool _IDsUpToDate;
    }
}
