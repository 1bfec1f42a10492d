/*
 * Typed list of Template objects built on CollectionBase, with a helper that moves one template to
 * just after another and a bounds-checked indexer.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

namespace GeoGraphLibrary.Comparison
{
    [Serializable]
    public class TemplateCollection : CollectionBase
    {
        #region public methods

        public int Add(Template template)
        {
            return this.List.Add(template);
        }

        public void Insert(int index, Template template)
        {
            this.List.Insert(index, template);
        }

        public void Remove(Template template)
        {
            this.List.Remove(template);
        }

        public bool Contains(Template template)
        {
            return this.List.Contains(template);
        }

        public int IndexOf(Template template)
        {
            return this.List.IndexOf(template);
        }

        /// <summary>
        /// A template not in the list gives index -1, which the int overload then ignores.
        /// </summary>
        public void PutAfter(Template a, Template b)
        {
            int m = IndexOf(a);
            int n = IndexOf(b);
            PutAfter(m, n);
        }

        /// <summary>
        /// Moves the item at m so that it lands right after the item that was at n. Removing m
        /// first shifts later items up, so the insert index is n when m &lt; n and n + 1 when m
        /// &gt; n. Example: A B C D with PutAfter(0, 2) gives B C A D; PutAfter(3, 0) gives A D B
        /// C. Equal or out-of-range indexes do nothing.
        /// </summary>
        public void PutAfter(int m, int n)
        {

            if (m < 0 || n < 0 || m >= this.Count || n >= this.Count || m == n)
            {
                return;
            }

            Template template = this[m];
            this.RemoveAt(m);
            this.Insert(m > n ? n + 1 : n, template);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Both accessors check bounds and throw IndexOutOfRangeException for any index outside
        /// 0..Count-1.
        /// </summary>
        public Template this[int index]
        {
            get
            {
                if (index >= 0 && index < this.Count)
                {
                    return (Template)this.List[index];
                }
                else
                {
                    throw new System.IndexOutOfRangeException("Index is outside the bounds of the TemplateCollection.");
                }
            }
            set
            {
                if (index >= 0 && index < this.Count)
                {
                    this.List[index] = value;
                }
                else
                {
                    throw new System.IndexOutOfRangeException("Index is outside the bounds of the TemplateCollection.");
                }
            }
        }

        #endregion
    }
}
