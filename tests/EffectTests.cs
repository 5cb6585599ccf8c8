using UnityEngine;
using Xunit;

public class EffectTests
{
	[Fact]
	public void Effects_end_after_their_time_and_are_counted_and_deleted_by_type()
	{
		Game.Start().Run("wait 1");
		anim_cont.inst1.star_effect(1, 1);
		anim_cont.inst1.effect_set(efftype.cloud, 0);
		anim_cont.inst1.effect_set(efftype.cloud, 0);
		anim_cont.inst1.cursor_effect(2, 2);
		// Fourteen steps keep the star effect alive; the fifteenth ends it and destroys its
		// eff_star object.
		for (int i = 0; i < 14; i++) {
			anim_cont.inst1.anim_routine();
		}
		Assert.Equal(1, anim_cont.inst1.count_effect_type(efftype.star));
		anim_cont.inst1.anim_routine();
		Assert.Equal(0, anim_cont.inst1.count_effect_type(efftype.star));
		Assert.DoesNotContain(Engine.objects, g => g.name == "eff_star");
		// Deleting by type removes both clouds and leaves the cursor effect in place.
		anim_cont.inst1.delete_effect_type(efftype.cloud);
		Assert.Equal(0, anim_cont.inst1.count_effect_type(efftype.cloud));
		Assert.Equal(1, anim_cont.inst1.count_effect_type(efftype.cursor));
	}
}
