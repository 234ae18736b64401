// Stand-in for the Nend ad plug-in's namespaces, which the scripts import but use no type of.
namespace NendUnityPlugin.AD.Movie { internal static class Anchor { } }
namespace NendUnityPlugin.AD.Movie.Mediation { internal static class Anchor { } }
namespace NendUnityPlugin.AD.Movie.Mediation.Common { internal static class Anchor { } }
