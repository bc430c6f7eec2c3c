/// <summary>
/// Small copy of the menu chef on the costume list's own-build entry, a live preview of the parts
/// picked: CharacterUIFSM's SetModuleAll and ChangeSkinColor on a smaller prefab.
/// </summary>
public class CharacterCIcon : CharacterUIFSM
{
}
