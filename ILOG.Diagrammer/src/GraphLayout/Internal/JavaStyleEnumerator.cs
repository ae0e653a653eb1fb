/*
 * Wraps an IEnumerator with one-step look-ahead: Init advances once, so HasMoreElements just reads
 * a cached flag, and NextElement returns Current before advancing. A source collection, if given,
 * is kept for GetCollection.
 */
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout.Internal
{
    /// <summary>
    /// provides HasMoreElements() and NextElement() methods over an enumerator or a collection
    /// </summary>
    internal class JavaStyleEnumerator: IJavaStyleEnumerator
    {
        private bool _hasMore;
        private IEnumerator _e;
        private System.Collections.ICollection _col;
        private bool _createdFromCollection;

        public JavaStyleEnumerator(System.Collections.ICollection col)
        {
            _col = col;
            _createdFromCollection = true;
            Init(col.GetEnumerator());
        }

        public JavaStyleEnumerator(IEnumerator e)
        {
            Init(e);
        }

        public bool IsCreatedFromCollection()
        {
            return _createdFromCollection;
        }

        private void Init(IEnumerator e)
        {
            this._e = e;
            // Advancing at construction makes an empty source report no elements before any
            // NextElement call.
            this._hasMore = e.MoveNext();
        }

        public ICollection GetCollection()
        {
            return _col;
        }

        public bool HasMoreElements()
        {
            return _hasMore;
        }

        public object NextElement()
        {
            // Current is read before MoveNext, so callers must check HasMoreElements first.
            object o = _e.Current;
            this._hasMore = _e.MoveNext();
            return o;
        }
    }
}
