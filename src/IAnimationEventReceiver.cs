/*
 * Contract of five callbacks, each receiving one string argument.
 */
using UnityEngine;


public interface IAnimationEventReceiver
{
    void StartAttack(string param);
    void StopAttack(string param);
    void StartPlaySFX(string param);
    void StartSkill(string param);
    void CanAttack(string param);
}
