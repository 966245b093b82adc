// Stand-in for the LeanTween tween library (outside code, not served): the ease and loop kinds the game names
// (notUsed, the default of an unset inspector field, moves as linear; once and clamp are the loop kinds of LTDescr).
public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutQuad,
    easeInQuad,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    easeInOutBounce,
    easeSpring,
    easeShake,
    punch,
    once,
    clamp,
    pingPong
}
