/// <summary>
/// Names of UIRoot's child pages, which UISwitcher.SwitchPage finds by the value's name.
/// </summary>
public enum UIPageName { Page4SelectScenes, Page5ModePage, Page6BeginGame, Page11RefitPage, Page18StorePage }
