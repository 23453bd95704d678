using System.Text;

namespace Neon
{
    /// <summary>
    /// Chained string building: each Add appends string.Format(fmt, arg).
    /// </summary>
    public class SBuild
    {
        StringBuilder sb = new StringBuilder();

        public static SBuild New()
        {
            return new SBuild();
        }
        public SBuild Add(string fmt, object arg)
        {
            sb.AppendFormat(fmt, arg);
            return this;
        }
        public override string ToString()
        {
            return sb.ToString();
        }
    }
}
