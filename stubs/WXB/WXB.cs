// Stand-in for the WXB emoji-text package: the scripts only write `using WXB;`, so one empty type makes the namespace exist.
namespace WXB
{
    public class Placeholder
    {
    }
}
