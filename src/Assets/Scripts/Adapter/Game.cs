/// <summary>
/// Static shortcuts to the app-wide controllers on AppController.instance and the per-episode
/// controllers on EpisodeController.instance. Each property reads the instance at call time, so it
/// follows whichever instance is current. The episode properties need EpisodeController.instance to
/// be set when they are read.
/// </summary>
public  static class Game {
    
    public static AppControllerContext context => AppController.instance.context;
    public static AppControllerScenes scenes => AppController.instance.scenes;
    public static AppControllerInput input => AppController.instance.input;
    
    public static EpisodeControllerCameras cameras => EpisodeController.instance.cameras;
    public static EpisodeControllerCharacters  characters => EpisodeController.instance.characters;
    public static EpisodeControllerDecals  decals => EpisodeController.instance.decals;
    public static EpisodeControllerEvents  events => EpisodeController.instance.events;
    public static EpisodeControllerInteractables  interactables => EpisodeController.instance.interactables;
    public static EpisodeControllerObjectives  objectives => EpisodeController.instance.objectives;
    public static EpisodeControllerStatistics statistics => EpisodeController.instance.statistics;
}
