/// <summary>
/// Button that, after the base click handling, asks the scene's GameSceneManager to switch to the
/// game scene.
/// </summary>
public class PlayButton : PressableButton
{
    private GameSceneManager _sceneManager;

    protected override void Awake()
    {
        base.Awake();
        _sceneManager = FindObjectOfType<GameSceneManager>();
    }

    protected override void ButtonClick()
    {
        base.ButtonClick();
        _sceneManager.SwitchScene(GameScene.game);
    }
    
    
}
