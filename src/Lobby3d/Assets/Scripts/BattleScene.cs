/*
 * Runs a fighter's stage machine: other code sets index, and the next Update adopts it as the
 * stage and resets the timer. Entering punch or soul1 fires PreHitAction; 0.6 seconds later the
 * stage returns to idle and HitAction fires. Other stages except idle and death fall back to idle
 * after 0.5 seconds. Each action is cleared before it runs, so it fires once.
 */
using System;
using UnityEngine;

public class BattleScene : MonoBehaviour
{
	public enum AnimationTypes
	{
		OneHandSword,
		TwoHandSword
	}

	public enum BattleStage
	{
		idle,
		punch,
		soul1,
		move,
		moveBack,
		damage,
		block,
		parry,
		dodge,
		death
	}

	// No animations exist here, so the stages run on time.
	const float SwingTime = 0.6f;
	const float MomentTime = 0.5f;

	public static bool Ragdoll = true;
	public int index;
	public Action HitAction;
	public Action PreHitAction;
	public AnimationTypes AnimationType;
	public int BodyPart;
	public Vector3 Impulse;

	int stage = -1;
	float timer;

	public void SetAnimationType(AnimationTypes type)
	{
		AnimationType = type;
	}

	public void StartAnimation()
	{
		index = (int)BattleStage.idle;
	}

	public void SetImpulse(Vector3 direction, int bodyPart, float force, bool panic, Transform from)
	{
		Impulse = direction * force;
		BodyPart = bodyPart;
	}

	public void SetBodyPart(int bodyPart, bool panic, Transform from)
	{
		BodyPart = bodyPart;
	}

	void Update()
	{
		if (index != stage)
		{
			stage = index;
			timer = 0;
			if ((index == (int)BattleStage.punch || index == (int)BattleStage.soul1) && PreHitAction != null)
			{
				Action pre = PreHitAction;
				PreHitAction = null;
				pre();
			}
			// The entry frame only resets the timer, so stage time counts from the next frame;
			// setting the same stage again restarts nothing.
			return;
		}
		timer += Time.deltaTime;
		if (stage == (int)BattleStage.punch || stage == (int)BattleStage.soul1)
		{
			if (timer >= SwingTime)
			{
				index = (int)BattleStage.idle;
				Action hit = HitAction;
				HitAction = null;
				if (hit != null)
				{
					hit();
				}
			}
		}
		else if (stage != (int)BattleStage.idle && stage != (int)BattleStage.death && timer >= MomentTime)
		{
			index = (int)BattleStage.idle;
		}
	}
}
