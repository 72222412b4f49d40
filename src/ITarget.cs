/*
 * Contract for anything that can be damaged and located as a target.
 */
using UnityEngine;

public interface ITarget
{
    void OnHit(int damage);
    Transform GetTargetPosition();
}
