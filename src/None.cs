/*
 * Stands for having no bonus: Id keeps its default value, there is no cutscene, both timings are
 * zero, and every hook does nothing. The ActiveTime setter discards what it is given.
 */
using System;

public class None : IBonus{
	private Bonus id;
	public None(){
	}
	public Bonus Id
	{
		get { return id; }
	}

	public string CutsceneName {
		get {
			return String.Empty;
		}
	}

	public float ActiveTime {
		get { return 0f; }
		set { }
	}

	public void onPickup() {
		
	}

	public void onActive() {
	}

	public void onExpire(){
	}

	public float getExpireTime(){
		return 0f;
	}
}
