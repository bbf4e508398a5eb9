/*
 * Holds one discovered site entry with value equality, so lists of sites can be compared and
 * searched. It also provides a fixed LocalSite entry for the local machine.
 */
using System;

namespace TaldaLor.CityInterfaceAgent
{
    [Serializable]
    public class SiteInfo : IEquatable<SiteInfo>
    {
        public int ID;
        public string Name;
        public string Bindings;
        public bool Https;
        public string VirtualPath;
        public string PhysicalPath;
        public int State;

        /// <summary>
        /// Equality uses only ID, Bindings, Https and VirtualPath, so the same site seen with a
        /// different Name, PhysicalPath or State still compares equal.
        /// </summary>
        public bool Equals(SiteInfo other)
        {
            if ((object)this == (object)other) return true;
            if (other == null) return false;
            if (this.ID != other.ID) return false;
            if (this.Bindings != other.Bindings) return false;
            if (this.Https != other.Https) return false;
            if (this.VirtualPath != other.VirtualPath) return false;
            return true;
        }

        public override bool Equals(Object obj)
        {
            if ((object)this == obj) return true;
            if (obj == null) return false;
            if (!(obj is SiteInfo)) return false;
            return Equals(obj as SiteInfo);
        }

        public override int GetHashCode()
        {
            // Hashing on ID alone stays consistent with Equals, because equal entries always share
            // an ID.
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            // Example: ID 3, Bindings host, Name site, VirtualPath app and State 2 give [3][host]
            // site\app (运行); any other State shows 停止.
            return string.Format("[{0}][{1}] {2}\\{3} ({4})", ID, Bindings, Name, VirtualPath, State == 2 ? "运行" : "停止");
        }

        public static readonly SiteInfo LocalSite = new LocalSite();

        public static bool operator ==(SiteInfo left, SiteInfo right)
        {
            // Two nulls compare equal by reference; a null left operand with a non-null right
            // operand gives false.
            if ((object)left == (object)right) return true;
            if ((object)left != null) return left.Equals(right);
            return false;
        }

        public static bool operator !=(SiteInfo left, SiteInfo right)
        {
            return !(left == right);
        }
    }

    public class LocalSite : SiteInfo
    {
        public LocalSite()
        {
            this.ID = 0;
            this.Name = "(本机)";
            this.Bindings = "";
            // The local entry points at the folder of the running assembly and leaves Https false
            // and VirtualPath null.
            this.PhysicalPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.State = 2; //ServerState.Started
        }
    }
}
