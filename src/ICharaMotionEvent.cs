/// <summary>
/// Contract for an animated battle character that motion events drive; callers reach model, weapons
/// and effects only through it.
/// </summary>
public interface ICharaMotionEvent
{
	void setCharaMotionEvent(CharaMotionEvent v);

	SKILL_TYPE getSkillType();

	UnityEngine.GameObject getGameObject();

	UnityEngine.Transform getTransform();

	void ExecActionEvent();

	UnityEngine.Transform getBodyTransform();

	CharaMaterial getCharaMaterial();

	/// <summary>
	/// Two weapon slots are exposed separately, so a character may carry a second weapon model.
	/// </summary>
	CharaWeaponModel WeaponModelCtrl1 { get; }

	CharaWeaponModel WeaponModelCtrl2 { get; }

	CharaModelEffectCtrl ModelEffectCtrl { get; }

	float DeadEffectSpeed { get; }

	void startFallback(float time, int type);

	void startFaceFront(float time);

	UnityEngine.GameObject getRendererObj();

	/// <summary>
	/// Returns bool, so the caller learns whether the named motion was set.
	/// </summary>
	bool setMotionGoTime(string name, float time);

	bool isMotionGoTime(string name);
}
