/*
 * Holds one day entry as plain mutable state: subject, text, comment, done flag, priority and time
 * stamp, each behind a get/set property that does no checking. dayView keeps these in a list,
 * edits them and reads them when drawing.
 */
namespace milavia {
    public class cEntry {
        string _text;
        string _subject;
        string _comment;
        /// <summary>
        /// dayView draws a priority icon only for the values 1, 2 and 3.
        /// </summary>
        int _prioity;
        /// <summary>
        /// Compared with DateTime.Now.Ticks when drawing, so it holds ticks.
        /// </summary>
        long _ts;
        bool _ok;

        public cEntry(long ts, string subject, string text, bool ok, string comment, int prioity) {
            _text = text;
            _subject = subject;
            _comment = comment;
            _ts = ts;
            _ok = ok;
            _prioity = prioity;
        }

        public string text {
            get { return _text; }
            set { _text = value; }
        }

        public string subject {
            get { return _subject; }
            set { _subject = value; }
        }

        public string comment {
            get { return _comment; }
            set { _comment = value; }
        }

        public int prioity {
            get { return _prioity; }
            set { _prioity = value; }
        }

        public long ts {
            get { return _ts; }
            set { _ts = value; }
        }

        public bool ok {
            get { return _ok; }
            set { _ok = value; }
        }

    }
}
