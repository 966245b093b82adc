/*
 * Skin-type reward tied to one character reward, holding the materials, shader, particle effects,
 * trail renderers and bank axis that dress that character.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinRewardObject : RewardObject
{
    [Header("Details")]
    public CharacterRewardObject character;
    public Material skinMat;
    public Material deathMat;
    public Shader shader;
    public CharacterParticle[] particles;
    public ParticleSystem loseParticles;
    public ParticleSystem screenParticles;
    public List<TrailRenderer> trailRenderer;
    public Vector3 bankAxis;
    public override RewardType rewardType {get {return RewardType.Skin;}}
}
