/*
 * Holds a name together with its set of alias names. Two configs are equal when their names match
 * ignoring case, whatever aliases they hold.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class DetailNameConfig
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Starts empty, so AliasNames is null only if a caller assigns null.
        /// </summary>
        private HashSet<string> _aliasNames = new HashSet<string>();

        public HashSet<string> AliasNames
        {
            get { return _aliasNames; }
            set { _aliasNames = value; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DetailNameConfig)) return false;
            else
            {
                DetailNameConfig eq = obj as DetailNameConfig;
                // Ordinal comparison with case ignored: "Beam" equals "BEAM", and two null names
                // are equal too.
                if (string.Compare(Name, eq.Name, StringComparison.OrdinalIgnoreCase) == 0) return true;
                else return false;
            }
        }
    }

}
