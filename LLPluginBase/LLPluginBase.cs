using System.Windows.Forms;

namespace LLPluginBase
{
    /// <summary>
    /// What every plug-in the host loads gives: its identity, and a start and an end.
    /// </summary>
    public interface ILLPlugin
    {
        string Name { get; }
        string Description { get; }
        string Author { get; }
        string Version { get; }
        void Initialize();
        void Dispose();
    }

    /// <summary>
    /// A chase: the level of each fixture (0 to 1) at each step of a pattern repeated over a row
    /// of fixtures, shaped by up to two modifiers.
    /// </summary>
    public interface ILLChasePlugin : ILLPlugin
    {
        string Description3d { get; }
        bool ThreeDOnly { get; }
        float TimeMultiplier { get; }
        string Modifier1Name { get; }
        string Modifier2Name { get; }
        int GetMod1Max(int nRepeatOver);
        int GetMod2Max(int nRepeatOver);
        /// <summary>Sets the chase up; returns an empty string, or why the settings are refused.</summary>
        string SetChaseInfo(int nRepeatOver, int mod1, int mod2);
        float GetStep(int f, int s);
        int StepCount { get; }
    }

    /// <summary>
    /// A clock that shows can follow, in milliseconds.
    /// </summary>
    public interface ILLTimeSourcePlugin : ILLPlugin
    {
        UserControl ConfigPanel { get; }
        long CurrentTime { get; }
    }
}
