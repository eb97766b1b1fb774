/*
 * Zenject installer that binds the scene's manager instances as singletons, which fills the
 * [Inject] fields used across the game.
 */
using Zenject;
using UnityEngine;

public class GameSceneInstaller : MonoInstaller
{
    [SerializeField] private InputManager inputManager;
    [SerializeField] private DialogueManager dialogueManager;
    [SerializeField] private CostumManager costumManager;
    [SerializeField] private Interactor interactor;
    [SerializeField] private ClueManager clueManager;
    [SerializeField] private CameraMover cameraMover;
    [SerializeField] private MindMapManager mindMapManager;
    [SerializeField] private SubtitleManager subtitleManager;
    [SerializeField] private UIParametrs uiParametrs;
    [SerializeField] private GameEnder gameEnder;

    public override void InstallBindings()
    {
        // InputManager and CostumManager are initialised before being bound, so they are ready
        // before any injection into other objects.
        inputManager.Init();
        // FromInstance hands out this exact serialized scene object, not a new copy.
        Container.Bind<InputManager>().FromInstance(inputManager).AsSingle();
        
        costumManager.Init();
        Container.Bind<CostumManager>().FromInstance(costumManager).AsSingle();
        
        Container.Bind<Interactor>().FromInstance(interactor).AsSingle();
        Container.Bind<ClueManager>().FromInstance(clueManager).AsSingle();
        Container.Bind<CameraMover>().FromInstance(cameraMover).AsSingle();
        Container.Bind<DialogueManager>().FromInstance(dialogueManager).AsSingle();
        Container.Bind<MindMapManager>().FromInstance(mindMapManager).AsSingle();
        Container.Bind<SubtitleManager>().FromInstance(subtitleManager).AsSingle();
        Container.Bind<GameEnder>().FromInstance(gameEnder).AsSingle();
        // CursorManager is created here, and the value returned by Init is what gets bound.
        Container.Bind<CursorManager>().FromInstance(new CursorManager().Init()).AsSingle();
        Container.Bind<UIParametrs>().FromInstance(uiParametrs).AsSingle();
    }
}
