public class GameManager
{
    // Created on first use and shared by every scene.
    public static GameManager Instance = new GameManager();

    /// <summary>
    /// 1 sound on, 0 muted; UIScript applies it to AudioListener.volume.
    /// </summary>
    public int Sounds = 1;
}
