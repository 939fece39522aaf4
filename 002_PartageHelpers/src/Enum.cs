/*
 * Two enums: Breakpoint, whose members carry values from 600 to 2560, and PasswordStrength,
 * ordered from Blank (0) to VeryStrong (5).
 */
namespace Partage.Helpers
{
    internal enum Breakpoint
    {
        S = 600,
        Md = 960,
        Lg = 1280,
        Xl = 1920,
        Xxl = 2560
    }

    public enum PasswordStrength
    {
        Blank = 0,
        VeryWeak = 1,
        Weak = 2,
        Medium = 3,
        Strong = 4,
        VeryStrong = 5
    }
}
