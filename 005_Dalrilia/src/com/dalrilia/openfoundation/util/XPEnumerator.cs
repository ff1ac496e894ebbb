namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.Collections;

    /// <summary>
    /// Title:        XPEnumerator
    /// Description:  Wraps an IEnumerator as an IXPEnumerator.
    /// </summary>
    public class XPEnumerator : IXPEnumerator
    {

        private IEnumerator enumerator; //the iterator for the collection
        /// <summary>
        /// A null enumerator is accepted here. The first MoveNext or GetCurrent then fails, and
        /// that failure is wrapped by XPException.GetInstance.
        /// </summary>
        public XPEnumerator(IEnumerator enumerator)
        {
            try
            {
                this.enumerator = enumerator;
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }


        /// <summary>
        /// Advances to the next element of this enumeration.
        /// This method's behavior is the same as Iterator's hasNext() method.
        /// </summary>
        /// <returns>  true if this enumeration has any more elements in it.
        /// </returns>
        public bool MoveNext()
        {
            try
            {
                return enumerator.MoveNext();
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }



        /// <summary>
        /// Returns the current element in this enumeration. Calling MoveNext and this method
        /// repeatedly until MoveNext returns false will return each element in
        /// this enumeration exactly once.
        /// </summary>
        /// <returns> the current element in this enumeration.
        /// </returns>
        public object GetCurrent()
        {
            try
            {
                // The usual IEnumerator rule applies: call MoveNext first. Reading before that, or
                // after it returns false, may throw, and the throw is wrapped.
                return enumerator.Current;
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }
    }
}
