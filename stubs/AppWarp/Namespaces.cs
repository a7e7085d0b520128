// Stand-in for the AppWarp multiplayer client, written for this project: only the namespace that a
// script still names in a using line; none of its types is used.
namespace com.shephertz.app42.gaming.multiplayer.client.events { }
