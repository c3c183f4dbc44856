// Stand-in for the host platform's database kind, Kingdee.BOS.SystemFramework.DB.
// The callers only take its default value.
namespace Kingdee.BOS.SystemFramework
{
    public enum DB
    {
    }
}
