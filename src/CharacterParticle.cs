/*
 * Serializable pairing of a particle system, its animations and an emit strength.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterParticle
{
	public ParticleSystem system;

	public List<ParticleAnimation> animation;

	public int emitStrength;
}
