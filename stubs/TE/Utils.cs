// Stand-in for the asset-store namespace TE.Utils: imported by ChangeStyle.cs and BabyDiapers.cs, nothing in it is used.
namespace TE.Utils
{
    internal static class Namespace { }
}
