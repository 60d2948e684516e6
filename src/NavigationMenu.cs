/// <summary>
/// The menus that listen for navigation once activated.
/// </summary>
public enum NavigationMenu {
	mainMenu, gameOverMenu, settingsMenu
}
