/*
 * Holds paging settings as a serializable set of public fields, each mirrored by a property with a
 * plain getter and setter. State can be changed through either, with no checks. PageNo starts at 1
 * and pageSize at 20; the rest start at zero or null.
 */
using System;

namespace DAL
{
        /// <summary>
        /// Marked Serializable, so all seven public fields are included when an instance is
        /// serialized.
        /// </summary>
        [Serializable]
    public class PageClass
        {
            /// <summary>
            /// pagenum and PageNo are separate fields; setting one never changes the other.
            /// </summary>
            public int _pagenum;
            public int pagenum
            {
                get { return _pagenum; }
                set
                {
                    _pagenum = value;
                }
            }
            public int _totalnum;
            public int totalnum
            {
                get { return _totalnum; }
                set
                {
                    _totalnum = value;
                }
            }
            /// <summary>
            /// The where text is stored exactly as given, with no validation or escaping.
            /// </summary>
            public string _sqlwhere ;
            public string sqlwhere
            {
                get
                {
                    return _sqlwhere ;
                }
                set
                {
                    _sqlwhere  = value;
                }
            }
            //PageNo
            public int _PageNo = 1;
            public int PageNo
            {
                get { return _PageNo; }
                set
                {
                    _PageNo = value;
                }
            }
            //pageSize
            public int _pageSize = 20;
            /// <summary>
            /// No lower bound is enforced, so zero or a negative size is stored as given.
            /// </summary>
            public int pageSize
            {
                get { return _pageSize; }
                set
                {
                    _pageSize = value ;
                }
            }

            public string _TableName;
            public string TableName
            {
                get { return _TableName; }
                set
                {
                    _TableName = value;
                }
            }

            public string _OrderColumns;
            public string OrderColumns
            {
                get { return _OrderColumns; }
                set
                {
                    _OrderColumns = value;
                }
            }
        }
}
