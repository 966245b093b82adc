/*
 * Holds the four analog glitch settings as a serializable value. It is built either from explicit
 * numbers or by copying the matching fields of an AnalogGlitch.
 */
using System;
using UnityEngine.Serialization;

namespace Kino
{
    [Serializable]
    public struct AnalogGlitchValues
    {
        public float scanLineJitter;
        public float verticalJump;
        public float horizontalShake;
        public float colorDrift;

        public AnalogGlitchValues(float _scanLineJitter, float _verticalJump, float _horizontalShake, float _colorDrift)
        {
            scanLineJitter = _scanLineJitter;
            verticalJump = _verticalJump;
            horizontalShake = _horizontalShake;
            colorDrift = _colorDrift;
        }

        /// <summary>
        /// The values are read at call time, so later changes to the glitch do not alter this copy.
        /// </summary>
        public AnalogGlitchValues(AnalogGlitch _glitch)
        {
            scanLineJitter = _glitch.scanLineJitter;
            verticalJump = _glitch.verticalJump;
            horizontalShake = _glitch.horizontalShake;
            colorDrift = _glitch.colorDrift;
        }
    }
}
