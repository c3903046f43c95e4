// the menus' clips by SoundType: PlaySound as in the game
public class MenuSoundManager : GameSoundManager
{
}
