// Stand-in for the BlazorAnimate package: the animations the project names.
namespace BlazorAnimate;

public static class Animations
{
    public const string FadeIn = "animate-fade-in";
}
