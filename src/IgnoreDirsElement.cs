/*
 * Represents one ignored directory with a flag for including its subdirectories and an id, and
 * identifies it by the directory string alone.
 */
using System;

namespace TagIt
{
    class IgnoreDirsElement
    {
        internal string dir;
        internal bool subdirs;
        internal int id;

        internal IgnoreDirsElement(string dir, bool subdirs, int id)
        {
            this.dir = dir;
            this.subdirs = subdirs;
            this.id = id;
        }

        public override string ToString()
        {
            // With subdirs set, "..." follows one backslash, so C:\a and C:\a\ both show as
            // C:\a\...
            if (!subdirs)
                return dir;
            else if (! dir.EndsWith("\\"))
                return dir + "\\...";
            else return dir + "...";
        }

        public override bool Equals(object o)
        {
            // A string argument is compared with dir directly; any other non-element argument,
            // including null, throws.
            if (o is string)
                return dir.Equals(o as string);
            else
            {
                IgnoreDirsElement el = o as IgnoreDirsElement;
                if (el == null)
                    throw new ApplicationException("el is null");
                return el.dir.Equals(dir);
            }
        }

        public override int GetHashCode()
        {
            return dir.GetHashCode();
        }

    }
}
