/*
 * Small generic helpers for building id lists and reading card identifiers. Join renders any
 * sequence as one delimited string, which suits the {1} slot in DBQuery templates; Count sizes a
 * sequence as cheaply as its type allows; GetUUID extracts a card's unique id from its document
 * location.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talnelio.Common.EcmAquaLogic.Models
{
    public static class HelperMethods
    {
        #region public static methods

        /// <summary>
        /// Each element is turned into text with ToString; null elements become null entries, which
        /// String.Join writes as empty, so Join(",", "a", null, "b") gives "a,,b".
        /// </summary>
        public static string Join<T>(string separator, IEnumerable<T> values)
        {
            List<string> values2 = new List<string>();
            foreach (T t in values)
            {
                values2.Add(t == null ? null : t.ToString());
            }
            return String.Join(separator, values2.ToArray());
        }

        public static string Join<T>(string separator, params T[] values)
        {
            return Join<T>(separator, (IEnumerable<T>)values);
        }

        /// <summary>
        /// Null gives 0; an ICollection answers from its Count property without enumerating; any
        /// other sequence is walked once, element by element.
        /// </summary>
        public static int Count<T>(IEnumerable<T> values)
        {
            if (values == null)
            {
                return 0;
            }
            if (values is ICollection<T>)
            {
                return (values as ICollection<T>).Count;
            }
            int count = 0;
            foreach (T t in values)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Gets uuid from a card
        /// </summary>
        /// <param name="card">portal card</param>
        /// <returns>uuid</returns>
        public static string GetUUID(com.dalrilia.server.IPTCard card)
        {
            string uuid = string.Empty;
            if (card == null)
                return uuid;
            // A GUID in its hyphenated form is 36 characters, so a longer value whose last 36
            // characters pass Utils.IsGuid is cut down to just that trailing GUID; any other value
            // is returned unchanged.
            uuid = card.GetDocumentLocation().ReadAsString("PTC_UNIQUE");
            if (uuid.Length > 36)
            {
                string endOfUUID = uuid.Substring(uuid.Length - 36);
                if (Utils.IsGuid(endOfUUID))
                {
                    uuid = endOfUUID;
                }
            }
            return uuid;
        }
        #endregion
    }
}
