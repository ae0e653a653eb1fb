/*
 * Sets up the shared core and GUI state in a fixed order: plugin post-processing, XSD schema
 * loading with the GUI preferences, optional logic-language and project-resolver setup on the
 * shared intellisense support, then a ready message to the message manager.
 */
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Initializer class which initializes the external resources.
    /// </summary>
    internal class ExternalResourcesInitializer
    {
        /// <summary>
        /// Inits the core state.
        /// </summary>
        internal static void InitializeCoreState(bool languageSupportNeeded)
        {
            GuiStateSingleton.GetInstance().PostProcessPluginLoadAndBind();

            CoreStateSingleton.GetInstance().LoadXsdSchemas(GuiStateSingleton.GetInstance().Preferences);

            // When false, the intellisense setup is skipped, but the ready message is still sent.
            if(languageSupportNeeded)
            {
                IntellisenseSupport sharedSupport = GuiStateSingleton.GetIntellisenseSupport();
                sharedSupport.LoadLogicLanguages();
                sharedSupport.InitializeProjectResolver();
            }

            // ready
            MessageManagerSingleton.GetInstance().DispatchNormalMessage("System", "Initialization done. Ready.");
        }
    }
}
