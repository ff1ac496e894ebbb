using System;
using System.Collections;

namespace com.dalrilia.openfoundation.util
{
    /// <summary>
    /// XPArrayList.
    /// </summary>
    [System.SerializableAttribute]
    public class XPArrayList : IXPList
    {
        /// <summary>
        /// Every member delegates to this ArrayList and rethrows any failure as whatever
        /// XPException.GetInstance returns. For the class to serialize, this field must serialize,
        /// so every stored element must be serializable too.
        /// </summary>
        private ArrayList arrayList;
              
        /// <seealso cref="com.dalrilia.openfoundation.util.IXPIterable.GetEnumerator()"/>
        public IXPEnumerator GetEnumerator ()
        {
            try
            {
                // The enumerator walks the live ArrayList, so changing the list while enumerating
                // makes the ArrayList enumerator throw.
                return new XPEnumerator(arrayList.GetEnumerator());
            }
            catch (Exception e)
            {                
                throw XPException.GetInstance(e);
            }
        }
        
        /// <summary>
        /// Constructs an empty list with an initial capacity of ten.
        /// </summary>
        public XPArrayList() : base()
        {            
            try
            {
                this.arrayList = new ArrayList();
            }
            catch (Exception e)
            {                
                throw XPException.GetInstance(e);
            }
        }
        
        
        /// <summary>
        /// Constructs an empty list with the specified initial capacity.
        /// </summary>
        /// <param name="initialCapacity">the initial capacity of the list.</param>
        public XPArrayList(int initialCapacity ) : base()
        {           
            try
            {
                // A negative initialCapacity makes ArrayList throw, and that exception is rethrown
                // through XPException.GetInstance.
                this.arrayList = new ArrayList(initialCapacity);
            }
            catch (Exception e)
            {               
                throw XPException.GetInstance(e);                
            }
        }
        
               
        /// <summary>
        /// Appends the specified element to the end of this list.
        /// </summary>
        /// <param name="_value">element to added to this list.</param>
        /// <returns>the index at which the element has been added.</returns>
        public int Add(Object _value)
        {
            try
            {              
                // Null and duplicate values are accepted. The return value is the new last index,
                // so it is the old size; for example, adding to a list of 3 returns 3.
                return arrayList.Add(_value);
            }
            catch (Exception e)
            {		   
                throw XPException.GetInstance(e);
            }
         }
 
        
        /// <summary>
        /// Appends all of the elements in the specified Collection to the end of this list.
        /// </summary>
        /// <param name="collection"> elements to be inserted into this list.</param>
        public void AddRange(IXPCollection collection) 
        {   
            try
            {
                // Elements are appended one at a time. If enumeration fails partway, the elements
                // already added stay in the list.
                IXPEnumerator it = collection.GetEnumerator();                
                while (it.MoveNext())
                {
                   arrayList.Add(it.GetCurrent());
                }                                           
            }
            catch (Exception e)
            {				
                throw XPException.GetInstance(e);				
            }
        }
          
        /// <summary>
        /// Removes all of the elements from this list.
        /// </summary>
        public void Clear() 
        {            
            try
            {
                arrayList.Clear();
            }
            catch (Exception e)
            {				
                throw XPException.GetInstance(e);
            }         
        }          
        
        /// <summary>
        /// Checks if the list contains this value.
        /// </summary>
        /// <param name="_value">element to be checked if it is present in the list or not.</param>
        /// <returns>true if element is present; otherwise false.</returns>
        public bool Contains(Object _value) 
        {            
            try
            {
                return arrayList.Contains(_value);
            }
            catch (Exception e)
            {		   
                throw XPException.GetInstance(e);
            }
        }
                        
        
        /// <summary>
        /// Returns true if this list contains all of the elements of the specified collection else; false.
        /// </summary>
        /// <param name="collection">collection to be checked for containment in this list.</param>
        /// <returns>true if this list contains all of the elements of the specified collection else; false.</returns>
        public bool ContainsAll(IXPCollection collection) 
        {
            // Starts true, so an empty collection counts as fully contained.
            bool retFlag = true;
            try
            {             
                IXPEnumerator it = collection.GetEnumerator();
                while (it.MoveNext()) 
                {                    
                    // The assignment keeps the result of the latest lookup. The loop stops at the
                    // first missing element, and that false is what gets returned.
                    if(!(retFlag = arrayList.Contains(it.GetCurrent())))
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {				
                throw XPException.GetInstance(e);				
            }
            return retFlag;
        }
                
        
        /// <summary>
        /// Returns the number of elements in this list.
        /// </summary>
        /// <returns>the number of elements in this list.</returns>
        public int GetSize() 
        {
		
            try
            {                 
               return arrayList.Count;
            }
            catch (Exception e)
            {		   
                throw XPException.GetInstance(e);
            }
        }
        

        /// <summary>
        /// Returns the element from the list in the specified location.
        /// </summary>
        /// <param name="index">the element from this list.</param>
        /// <returns>@return the element at the position.</returns>
        public Object GetElement(int index) 
        {
            try
            {
                // An index below 0 or at least GetSize() throws, and that exception is rethrown
                // through XPException.GetInstance.
                return arrayList[index];
            }
            catch (Exception e)
            {			      
                throw XPException.GetInstance(e);
            }
        }        
        
        
        /// <summary>
        /// Searches for the first occurence of the specified value.
        /// </summary>
        /// <param name="_value">element to be checked for its containment in this list.</param>
        /// <returns>the index of the first occurence of the specified value; or -1 if not found.</returns>
        public int IndexOf(Object _value) 
        {
            try
            {
                return arrayList.IndexOf(_value);
            }
            catch (Exception e)
            {             
                throw XPException.GetInstance(e);
            }
        }
        
        
        /// <summary>
        /// Tests whether this list has any elements.
        /// </summary>
        /// <returns>true if this list has no elements; else false.</returns>
        public bool IsEmpty() 
        {
            try
            {                 
                return ((arrayList.Count == 0) ? true : false);                
            }
            catch (Exception e)
            {				
                throw XPException.GetInstance(e);				
            }
        }
        
        
        /// <summary>
        /// Inserts the specified element at the specified position in this list.
        /// </summary>
        /// <param name="index">the index at which to insert.</param>
        /// <param name="_value">element to be inserted into the list.</param>
        public void Insert(int index, Object _value) 
        {
            try
            {
                arrayList.Insert(index, _value);
            }
            catch (Exception e)
            {				
                throw XPException.GetInstance(e);				
            }
        } 
        
        
        /// <summary>
        /// Inserts all of the elements in the specified collection at the specified position in this list.
        /// </summary>
        /// <param name="index">the index at which to insert.</param>
        /// <param name="collection">collection to be inserted into the list.</param>
        public void InsertRange(int index, IXPCollection collection) 
        {
            try
            {
                IXPEnumerator it = collection.GetEnumerator();
                // The offset keeps the inserted elements in source order. Inserting A and B at
                // index 2 puts A at 2 and B at 3, and the old element at 2 moves to 4.
                int shift = 0;
                while (it.MoveNext())
                {                 
                    // Valid indexes run from 0 to GetSize(). If a later insert fails, the earlier
                    // inserts are not undone.
                    arrayList.Insert(index + shift, it.GetCurrent());
                    shift++;
                }
            }
            catch (Exception e)
            {                
                throw XPException.GetInstance(e);           
            }            
        }
             
         
        /// <summary>
        /// Returns the index of the last occurrence of the specified value.
        /// </summary>
        /// <param name="_value">element to be checked for its containment in this list.</param>
        /// <returns>the index of the last occurrence of the specified value; or -1 if not found.</returns>
        public int LastIndexOf(Object _value) 
        {
            try
            {
               return arrayList.LastIndexOf(_value);
            }
            catch (Exception e)
            {                
                throw XPException.GetInstance(e);              
            }
        }
        
                
        /// <summary>
        /// Removes the specified element from the list.
        /// </summary>
        /// <param name="value">element to be removed from this list.</param>
        public void Remove(Object value) 
        {
            try
            {
                // Only the first element equal to value is removed. An absent value leaves the
                // list unchanged.
                arrayList.Remove(value);
            }
            catch (Exception e)
            {                
                throw XPException.GetInstance(e);              
            }
        }
        
        
        /// <summary>
        /// Removes all the elements from this list that are contained within this collection provided.
        /// </summary>
        /// <param name="collection">collection containing elements to be removed from this list.</param>
        public void RemoveAll(IXPCollection collection) 
        {
            try
            {                
                IXPEnumerator it = collection.GetEnumerator();
                while(it.MoveNext())
                {                   
                   // ArrayList.Remove drops only the first match, so the loop repeats until every
                   // occurrence of the element is gone.
                   while (arrayList.Contains(it.GetCurrent()))
                       arrayList.Remove(it.GetCurrent());
                }               
            }
            catch (Exception e)
            {                
                throw XPException.GetInstance(e); 
            }
        }
        
        
        /// <summary>
        /// Removes all the elements from this list that are not contained within this collection provided.
        /// </summary>
        /// <param name="collection">collection containing elements to be retained in this list.</param>
        public void RetainAll(IXPCollection collection) 
        {
            try
            {               
                IXPEnumerator it = collection.GetEnumerator();                
                // The source is copied first, so Contains can be called on it once per list
                // element.
                ArrayList retained = new ArrayList();
                while(it.MoveNext())
                {
                    retained.Add(it.GetCurrent());
                }                
                // Walking backwards means RemoveAt only shifts elements that were already checked.
                // An empty collection removes everything.
                for (int i = arrayList.Count - 1; i >= 0; i--)
                {
                    if (!retained.Contains(arrayList[i]))
                    {
                        arrayList.RemoveAt(i);
                    }
                }
            }
            catch (Exception e)
            {               
                throw XPException.GetInstance(e);
            }
        }  
     
         
        /// <summary>
        /// Removes the element from the list in the specified location.
        /// </summary>
        /// <param name="index">the element from this list.</param>
        /// <returns>the element's value that was removed from the list.</returns>
        public Object RemoveAt(int index) 
        {		
            Object oldValue = null;
            try
            {
               // The value is read before removal because afterwards the index holds the next
               // element. A bad index throws here, before anything is removed.
               oldValue = arrayList[index];
               arrayList.RemoveAt(index);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);				
            }
            return oldValue;
        }
        
                
        /// <summary>
        /// Updates the Elemtent Value in the list at the specified location.
        /// </summary>
        /// <param name="index">the index in the list whose Elemtent Value is to be updated.</param>
        /// <param name="_value">the new value to replace the old one.</param>
        /// <returns>the old value previously held in that index.</returns>
        public Object SetElement(int index, Object _value) 
        {
            try
            {
                // The old value is read before it is overwritten so it can be returned.
                Object obj = arrayList[index];
                arrayList[index] = _value;               
                return obj;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }        
        
        
        /// <summary>
        /// Returns an array containing all of the elements in this list in the correct order.
        /// </summary>
        /// <returns>the array containing all of the elements in this list.</returns>
        public Object[] ToArray() 
        {
            try
            {                
                Object[] array = arrayList.ToArray();                
                return array;
            }
            catch (Exception e)
            {				
                throw XPException.GetInstance(e);
            }
        }
        
       
        /// <summary>
        /// Copies all of the elements from this list to the given array.
        /// </summary>
        /// <param name="arr">the array into which the elements of this list are to be stored, if it is big enough; otherwise, a new array of the same runtime type is allocated for this purpose</param>
        /// <returns>an array containing all of the elements in this list</returns>
		/// <exception cref="com.dalrilia.openfoundation.util.XPTypeMismatchException">XPTypeMismatchException</exception>
		public Object[] ToArray(Object[] arr) 
        {
            try
            {                
                // A null arr fails here, and the catch rethrows it.
                arr.GetType().ToString();                
                Type arrayType = arr.GetType();                
                Type elemType = arrayType.GetElementType();
                
                Array a = arr;
                // Converts the elements to arr's element type. An element that is not assignable
                // to that type throws here, and the catch rethrows it.
                Array values=arrayList.ToArray(elemType);
                int size = arrayList.Count;

                // Same contract as the Java-style toArray. For example, a list of 3 copied into a
                // 2-slot array gets a new 3-slot array of the same element type.
                if (arr.Length < size)
                    a = Array.CreateInstance(elemType, size);
                
                Array.Copy(values, a, size);
                
                // When arr is larger, the slot just after the copied elements is set to null. For
                // example, 3 elements in a 5-slot array leave index 3 null, and index 4 keeps its
                // old value.
                if (arr.Length > size)
                    a.SetValue(null, size);
                
                return (Object[]) a;             
            }            
            catch (Exception e)
            {				 
                throw XPException.GetInstance(e);
            }
        }
        
        
        /// <summary>
        /// Returns a shallow copy of this object (i.e. the array stored internally is copied).
        /// </summary>
        /// <returns>clone this list.</returns>
        public Object Clone() 
        {
            XPArrayList clone = new XPArrayList();
            try
            {               
                // ArrayList.Clone copies the backing array but not the elements, so the clone and
                // this list share element references. The ArrayList made by the constructor above
                // is discarded.
                ArrayList arr = (ArrayList) arrayList.Clone();
                clone.arrayList = arr;
                return clone;          
            }            
            catch (Exception e)
            {               
                throw XPException.GetInstance(e);
            }
        }
              
		/// <summary>
		/// Get underlying object
		/// </summary>
		/// <returns>underlying ArrayList object</returns>
		public ArrayList GetUnderlyingObject() 
		{
            try
            {                
                // This is the live internal list, not a copy. Changes made through it show up in
                // this wrapper.
                return arrayList;
            }            
            catch (Exception e)
            {               
                throw XPException.GetInstance(e);
            }
        }                    
    }    
}
