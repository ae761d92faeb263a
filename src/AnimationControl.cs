/*
 * Switches an animal's Animator between idle and one named state: SetAnimation clears isStanding
 * and isShaking, then sets the given bool.
 */
using UnityEngine;

/// <summary>
/// 動物のアニメーション切り替え (Animator のフラグ)
/// </summary>
public class AnimationControl : MonoBehaviour
{
	public void SetAnimationIdle()
	{
		Animator animator = GetComponent<Animator>();
		animator.SetBool("isStanding", false);
		animator.SetBool("isShaking", false);
	}

	public void SetAnimation(string name)
	{
		SetAnimationIdle();
		GetComponent<Animator>().SetBool(name, true);
	}
}
