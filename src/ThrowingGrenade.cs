/*
 * Throws a grenade. It counts the throw and takes the next grenade from the queue, setting its
 * attack type and range from the panel choices and the stealth timer from that type's duration. It
 * picks hand and animation from the hide side and waits for the throw animation. Then it fires
 * "ThrowedGrenade" and tells the game whether an explosive or toxic grenade is coming.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ThrowingGrenade : INVState
{

	IEnumerator Start_EnterState()
	{
		RecordsManager.GrenadesUsed++;

		Character.m_grenade = Character.m_grenadeManager.Dequeue().GetComponent<Grenade>();

		if (Character.EnemyBehaviour == null)
		{
			// With no enemy target set, the battle's enemy transform becomes the target transform.
			Character.EnemyTransform = GameManager.s_current.m_BattleActions.m_enemy.transform;
		}

		// Enum.Parse throws ArgumentException if s_grenadeType is not a GrenadeAttack name; the
		// range is 1 for "Individual" and 0 for anything else.
		Character.m_grenade.AttackType = (Grenade.GrenadeAttack)System.Enum.Parse(typeof(Grenade.GrenadeAttack), PanelsManager.s_grenadeType);
		Character.m_grenade.RangeType = (Grenade.GrenadeRange)((PanelsManager.s_grenadeRange.Equals("Individual")) ? 1 : 0);

		// grenadeDuration is read at the attack type's int value, so it needs an entry for every
		// type used.
		GameManager.s_current.m_panelsManager.m_stealthTimer = Character.m_grenade.grenadeDuration[(int)Character.m_grenade.AttackType];

		Grenade.SideHand hand;
		string throwSide;
		// Hiding on the left throws with the right hand and the L animation; otherwise the left
		// hand and the R animation are used.
		if (Character.AnimatorManager.isPlaying(EventNames.HIDE_LEFT))
		{
			hand = Grenade.SideHand.Right;
			throwSide = EventNames.THROW_GRENADE_L;
		}
		else
		{
			hand = Grenade.SideHand.Left;
			throwSide = EventNames.THROW_GRENADE_R;

		}

		Character.m_grenade.Hand = hand;

		yield return StartCoroutine(Character.AnimatorManager.WaitForAnimationWeigth(throwSide, 1f));
		Character.ProcessState("ThrowedGrenade");
		if (Character.m_grenade.AttackType == Grenade.GrenadeAttack.Explosive || Character.m_grenade.AttackType == Grenade.GrenadeAttack.Toxic)
		{
			GameManager.s_current.ProcessEvent("ExplosiveGrenade");
		}
		else
		{
			GameManager.s_current.ProcessEvent("WaitAnim");

		}
	}
}
