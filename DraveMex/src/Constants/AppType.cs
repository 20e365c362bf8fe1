/*
 * The two application kinds. GlobalSettingsManager derives the value from AppName.
 */
namespace DraveMex.Constants
{
    public enum AppType
    {
        Stomat,
        Labo
    }
}
