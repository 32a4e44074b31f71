using System;
using System.Globalization;

namespace Elrora
{
    /// <summary>
    /// Base type used to create a collection in which the members of
    /// the collection can be read only. To make the collection read only
    /// call the MakeReadOnly() method.
    /// </summary>
    public abstract class TransientReadOnlyCollection : System.Collections.CollectionBase
    {
        private bool _isReadOnly = false;

        protected TransientReadOnlyCollection()
        {
        }

        public bool IsReadOnly
        {
            get { return this._isReadOnly; }
        }

        /// <summary>
        /// Makes the contents of the collection read only.
        /// </summary>
        public void MakeReadOnly()
        {
            this.MakeReadOnly(true);
        }

        /// <summary>
        /// Makes the contents of the collection read only.
        /// </summary>
        protected void MakeReadOnly(bool isReadOnly)
        {
            this._isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Adding items is disabled once MakeReadOnly() is called and this method
        /// will throw an exception.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (this._isReadOnly)
                throw new ApplicationException(string.Format(CultureInfo.InvariantCulture
                    , "The {0} collection is read only", this.GetType().FullName));
            else
                base.OnInsert(index, value);
        }

        /// <summary>
        /// Changing items is disabled once MakeReadOnly() is called and this method
        /// will throw an exception.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object value)
        {
            if (this._isReadOnly)
                throw new ApplicationException(string.Format(CultureInfo.InvariantCulture
                    , "The {0} collection is read only", this.GetType().FullName));
            else
                base.OnSet(index, oldValue, value);
        }

        /// <summary>
        /// Removing items is disabled once MakeReadOnly() is called and this method
        /// will throw an exception.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            if (this._isReadOnly)
                throw new ApplicationException(string.Format(CultureInfo.InvariantCulture
                    , "The {0} collection is read only", this.GetType().FullName));
            else
                base.OnRemove(index, value);
        }

        /// <summary>
        /// Clearing the collection is disabled once MakeReadOnly() is called and this method
        /// will throw an exception.
        /// </summary>
        protected override void OnClear()
        {
            if (this._isReadOnly)
                throw new ApplicationException(string.Format(CultureInfo.InvariantCulture
                    , "The {0} collection is read only", this.GetType().FullName));
            else
                base.OnClear();
        }
    }
}
