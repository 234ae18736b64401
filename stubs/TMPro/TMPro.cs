// Stand-in for TextMesh Pro's namespace, which a script imports but uses no type of.
namespace TMPro { internal static class Anchor { } }
