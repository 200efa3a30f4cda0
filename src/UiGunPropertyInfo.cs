/*
 * Drives one row of a gun stats panel: it binds to the row's UI children, loads a gun's table data
 * and its equipped sight and muzzle part, and renders one stat as text plus filled bars that
 * compare a base value with a preview value. Callers choose a mode through one of the public Show
 * methods. Each method first fills the base and preview content (shared fields, or locals for the
 * next-level view) and then dispatches on the row's property type to a stat-specific renderer.
 * Base and preview getters recompute their values through the Calcul overloads on every read, so a
 * Load step must run before any render. Bars, arrows and the preview label are toggled together so
 * only the relevant comparison is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGunPropertyInfo {

	#region Data

	/// <summary>
	/// 属性类型
	/// </summary>
	private UiGunPropertyType _propertyType;


	/// <summary>
	/// _root
	/// </summary>
	private Transform _root;

	/// <summary>
	/// _obj
	/// </summary>
	private GameObject _obj;

	/// <summary>
	/// _imgPropertyBase
	/// </summary>
	private FilledHorizontalImgBar _imgPropertyBase;

	/// <summary>
	/// _imgPropertyUp
	/// </summary>
	private FilledHorizontalImgBar _imgPropertyUp;

	/// <summary>
	/// _imgPropertyDown
	/// </summary>
	private FilledHorizontalImgBar _imgPropertyDown;

	/// <summary>
	/// _txtName
	/// </summary>
	private Text _txtName;

	/// <summary>
	/// _txtBaseValue
	/// </summary>
	private Text _txtBaseValue;

	/// <summary>
	/// _txtPreviewValue
	/// </summary>
	private Text _txtPreviewValue;


	/// <summary>
	/// 上箭头
	/// </summary>
	private GameObject _arrowUp;

	/// <summary>
	/// 下箭头
	/// </summary>
	private GameObject _arrowDown;


	/// <summary>
	/// gun数据
	/// </summary>
	private GunData _gunData;

	/// <summary>
	/// gun表格数据
	/// </summary>
	private GunContent _gunContent;

	/// <summary>
	/// 瞄准镜基础数据
	/// 当前装备的瞄准镜
	/// </summary>
	private SightingContent _sightContentBase;

	/// <summary>
	/// 枪口基础数据
	/// 当前装备的枪口配件
	/// </summary>
	private MuzzlePartsContent _muzzlePartsContentBase;

	/// <summary>
	/// 预览瞄准镜数据
	/// </summary>
	private SightingContent _sightContentPreview;

	/// <summary>
	/// 预览枪口
	/// </summary>
	private MuzzlePartsContent _muzzlePartsContentPreview;


	/// <summary>
	/// power2数据
	/// </summary>
	public float MAX_POWER = 200;

	/// <summary>
	/// accurate2数据
	/// </summary>
	public float MAX_ACCURATE = 100;

	/// <summary>
	/// stability2数据
	/// </summary>
	public float MAX_STABILITY = 100;

	/// <summary>
	/// 射速最慢
	/// </summary>
	private float FIRING_RATE_SLOW = 5;

	/// <summary>
	/// 射速最快
	/// </summary>
	private float FIRING_RATE_FAST = -3;

	/// <summary>
	/// noise2数据
	/// </summary>
	private float NOISE_MAX = 300;

	/// <summary>
	/// noise2最小
	/// </summary>
	private float NOISE_MIN = -300;

	#endregion

	#region Method

	/// <summary>
	/// 构造函数
	/// </summary>
	public UiGunPropertyInfo(Transform root, UiGunPropertyType propertyType) {
		// Both the root and the type must be stored before Init runs, because Init reads them to
		// decide which children to look up.
		_root = root;
		_propertyType = propertyType;

		Init();
	}

	/// <summary>
	/// 初始化
	/// </summary>
	private void Init() {
		_obj = _root.gameObject;

		// Only the five numeric stats get progress bars, arrows and a preview label. SightRange
		// and MagazineSize rows leave those fields null, which works because their renderers touch
		// only the name and base-value labels.
		switch (_propertyType) {
			case UiGunPropertyType.Power:
			case UiGunPropertyType.Accurate:
			case UiGunPropertyType.Stability:
			case UiGunPropertyType.FiringRate:
			case UiGunPropertyType.Noise:
				// Each bar is wrapped with its current rect width as its full length. These child
				// paths must exist under the root; otherwise Find returns null and the
				// GetComponent call fails.
				Image imgBase = _root.Find("UIProgress/Value").GetComponent<Image>();
				Image imgUp = _root.Find("UIProgress/AddValue").GetComponent<Image>();
				Image imgDown = _root.Find("UIProgress/DownValue").GetComponent<Image>();
				_imgPropertyBase = new FilledHorizontalImgBar(imgBase, imgBase.rectTransform.sizeDelta.x, 0);
				_imgPropertyUp = new FilledHorizontalImgBar(imgUp, imgUp.rectTransform.sizeDelta.x, 0);
				_imgPropertyDown = new FilledHorizontalImgBar(imgDown, imgDown.rectTransform.sizeDelta.x, 0);

				// The arrows are children of the preview label. Activating or deactivating that
				// label's GameObject therefore also shows or hides both arrows, and
				// HidePreviewInfo relies on this.
				_arrowUp = _root.Find("TxtValue/TxtValueUp/ImgArrowUp").gameObject;
				_arrowDown = _root.Find("TxtValue/TxtValueUp/ImgArrowDown").gameObject;

				_txtPreviewValue = _root.Find("TxtValue/TxtValueUp").GetComponent<Text>();
				break;
		}

		// The name and base-value labels are looked up for every property type, so every row
		// prefab needs them.
		_txtName = _root.Find("TxtName").GetComponent<Text>();
		_txtBaseValue = _root.Find("TxtValue").GetComponent<Text>();
	}

	/// <summary>
	/// 显示信息
	/// 不显示预览信息
	/// </summary>
	public void ShowInfo(GunData gunData) {
		//加载配置
		LoadBaseGunConfig(gunData);

		//显示属性
		ShowPropertyInfo();
	}

	/// <summary>
	/// 显示信息
	/// 加瞄准镜预览
	/// </summary>
	public void ShowInfoWithSightPreview(GunData gunData, int sightId) {
		//预览瞄准镜，加载配置
		LoadPreviewGunConfigBySight(gunData, sightId);

		//显示属性
		ShowPropertyInfo();
	}

	/// <summary>
	/// 显示属性信息
	/// 加枪口预览信息
	/// </summary>
	public void ShowInfoWithMuzzlePartsPreview(GunData gunData, int muzzlePartsId) {
		//预览枪口，加载配置
		LoadPreviewGunConfigByMuzzleParts(gunData, muzzlePartsId);

		//显示属性
		ShowPropertyInfo();
	}

	/// <summary>
	/// 显示下一等级的属性信息
	/// </summary>
	public void ShowNextGunLvInfo(GunData gunData) {
		// At max level there is no next level to compare against, so the row is left exactly as it
		// was.
		if (gunData.IsMaxLv) {
			return;
		}

		//加载配置
		GunContent gunContent = UtilsTools.FindGunContent(gunData.GunId);
		// The next-level view uses the gun's default sight and muzzle part from the table, not the
		// equipped ones. It keeps them in locals, so the base and preview fields loaded by the
		// other Show methods stay untouched.
		SightingContent sightingContent = null;
		MuzzlePartsContent muzzlePartsContent = null;
		if (gunContent.HaveSight) {
			sightingContent = UtilsTools.FindSightingContent(gunContent.DefaultSightId);
		}
		if (gunContent.HaveMuzzleParts) {
			muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(gunContent.DefaultMuzzlePartsId);
		}

		//显示当前属性信息
		switch (_propertyType) {
			case UiGunPropertyType.Power:
				_txtName.text = LanguageManager.Instance.GetValue(1007001);

				// The current level acts as the base and GunLv + 1 as the preview. The shared
				// renderers then colour a level-up gain green and a loss red, just as they do for
				// an attachment preview.
				float curPower = CalculPowerValue(gunData.GunLv, gunContent, muzzlePartsContent);
				float nextPower = CalculPowerValue(gunData.GunLv + 1, gunContent, muzzlePartsContent);
				ShowPowerInfo(curPower, nextPower);
				break;
			case UiGunPropertyType.Accurate:
				_txtName.text = LanguageManager.Instance.GetValue(1007002);

				float curAccurate = CalculAccurateValue(gunData.GunLv, gunContent, muzzlePartsContent);
				float nextAccurate = CalculAccurateValue(gunData.GunLv + 1, gunContent, muzzlePartsContent);
				ShowAccurateInfo(curAccurate, nextAccurate);
				break;
			case UiGunPropertyType.Stability:
				_txtName.text = LanguageManager.Instance.GetValue(1007003);

				float curStability = CalculStabilityValue(gunData.GunLv, gunContent, muzzlePartsContent);
				float nextStability = CalculStabilityValue(gunData.GunLv + 1, gunContent, muzzlePartsContent);
				ShowStabilityInfo(curStability, nextStability);
				break;
			case UiGunPropertyType.FiringRate:
				_txtName.text = LanguageManager.Instance.GetValue(1007004);

				// Firing rate depends only on the level, so no attachment is passed.
				float curFiringRate = CalculFiringRateValue(gunData.GunLv, gunContent);
				float nextFiringRate = CalculFiringRateValue(gunData.GunLv + 1, gunContent);
				ShowFiringRateInfo(curFiringRate, nextFiringRate);
				break;
			case UiGunPropertyType.Noise:
				_txtName.text = LanguageManager.Instance.GetValue(1007005);

				float curNoise = CalculNoiseValue(gunData.GunLv, gunContent, muzzlePartsContent);
				float nextNoise = CalculNoiseValue(gunData.GunLv + 1, gunContent, muzzlePartsContent);
				ShowNoiseInfo(curNoise, nextNoise);
				break;
			case UiGunPropertyType.SightRange:
				_txtName.text = LanguageManager.Instance.GetValue(1007006);

				// Sight range does not change with level, and the same sight is passed as both
				// base and preview. The values therefore match, and the label is drawn white.
				float sightRangeMinBase = CalculSightRangeMinValue(sightingContent);
				float sightRangeMaxBase = CalculSightRangeMaxValue(sightingContent);
				float sightRangeMinPreview = CalculSightRangeMinValue(sightingContent);
				float sightRangeMaxPreview = CalculSightRangeMaxValue(sightingContent);
				ShowSightRangeInfo(sightRangeMinBase, sightRangeMaxBase, sightRangeMinPreview, sightRangeMaxPreview);
				break;
			case UiGunPropertyType.MagazineSize:
				_txtName.text = LanguageManager.Instance.GetValue(1007007);

				// Magazine size comes from the table by level alone. The renderer colours the
				// next-level size by comparison with the current one.
				int curMagazine = CalculMagazineValue(gunData.GunLv, gunContent);
				int nextMagazine = CalculMagazineValue(gunData.GunLv + 1, gunContent);
				ShowMagazineInfo(curMagazine, nextMagazine);
				break;
		}
	}

	/// <summary>
	/// 属性详情
	/// </summary>
	private void ShowPropertyInfo() {
		//显示属性值
		switch (_propertyType) {
			// Each case sets the localized stat name and then renders from the Base and Preview
			// getters, which read the fields set by the Load methods.
			case UiGunPropertyType.Power:
				_txtName.text = LanguageManager.Instance.GetValue(1007001);
				ShowCurPowerInfo();
				break;
			case UiGunPropertyType.Accurate:
				_txtName.text = LanguageManager.Instance.GetValue(1007002);
				ShowCurAccurateInfo();
				break;
			case UiGunPropertyType.Stability:
				_txtName.text = LanguageManager.Instance.GetValue(1007003);
				ShowCurStabilityInfo();
				break;
			case UiGunPropertyType.FiringRate:
				_txtName.text = LanguageManager.Instance.GetValue(1007004);
				ShowCurFiringRateInfo();
				break;
			case UiGunPropertyType.Noise:
				_txtName.text = LanguageManager.Instance.GetValue(1007005);
				ShowCurNoiseInfo();
				break;
			case UiGunPropertyType.SightRange:
				_txtName.text = LanguageManager.Instance.GetValue(1007006);
				ShowCurSightRangeInfo();
				break;
			case UiGunPropertyType.MagazineSize:
				_txtName.text = LanguageManager.Instance.GetValue(1007007);
				ShowCurMagazineInfo();
				break;
		}
	}

	/// <summary>
	/// 显示当前火力
	/// </summary>
	private void ShowCurPowerInfo() {
		// The base value uses the equipped muzzle part and the preview uses the previewed one.
		// After a plain ShowInfo both are the same, so only the base bar appears.
		float basePower = BasePower;
		float previewPower = PreviewPower;

		//显示信息
		ShowPowerInfo(basePower, previewPower);
	}

	/// <summary>
	/// 显示火力信息
	/// </summary>
	private void ShowPowerInfo(float basePower, float previewPower) {
		// A positive delta means the preview is better for power, accuracy and stability. Example:
		// base 80 and preview 96 give "16.0" in green with the up arrow, a base bar at 80/200 =
		// 0.4 and an up bar at 96/200 = 0.48.
		float value = previewPower - basePower;

		// Power is printed as a bare number with one decimal. The other stats wrap their value in
		// a localized template.
		_txtBaseValue.text = basePower.ToString("F1");

		if (value > 0) {
			ShowPreviewInfo(true);

			_txtPreviewValue.text = value.ToString("F1");
			_txtPreviewValue.color = COLOR_GREEN;

			ShowUpArrow();

			// The up bar is filled to the preview level while the base bar stays at the base, so
			// the part of the up bar beyond the base bar marks the gain.
			_imgPropertyBase.SetFillAmount(basePower / MAX_POWER);
			_imgPropertyUp.SetFillAmount(previewPower / MAX_POWER);
		} else if (value < 0) {
			ShowPreviewInfo(false);

			_txtPreviewValue.text = value.ToString("F1");
			_txtPreviewValue.color = COLOR_RED;

			ShowDownArrow();

			// On a loss the roles swap: the down bar keeps the old, larger base length and the
			// base bar shrinks to the preview. Example: base 96 and preview 80 give a down bar at
			// 0.48, a base bar at 0.4 and "-16.0" in red.
			_imgPropertyDown.SetFillAmount(basePower / MAX_POWER);
			_imgPropertyBase.SetFillAmount(previewPower / MAX_POWER);
		} else {
			// Equal values hide the preview label (and with it both arrows) and both overlay bars,
			// leaving only the base bar.
			HidePreviewInfo();

			_imgPropertyBase.SetFillAmount(basePower / MAX_POWER);
		}
	}

	/// <summary>
	/// 显示当前精确度
	/// </summary>
	private void ShowCurAccurateInfo() {
		float baseAccurate = BaseAccurate;
		float previewAccurate = PreviewAccurate;

		//显示信息
		ShowAccurateInfo(baseAccurate, previewAccurate);
	}

	/// <summary>
	/// 显示精确度信息
	/// </summary>
	private void ShowAccurateInfo(float baseAccurate, float previewAccurate) {
		float value = previewAccurate - baseAccurate;

		// Template 1007019 is applied to both the base value and the delta, so both appear in the
		// same localized form.
		_txtBaseValue.text = LanguageManager.Instance.GetValueToFormat(1007019, baseAccurate.ToString("F1"));

		if (value > 0) {
			ShowPreviewInfo(true);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007019, value.ToString("F1"));
			_txtPreviewValue.color = COLOR_GREEN;

			ShowUpArrow();

			// Accuracy fills against MAX_ACCURATE, so 65 gives a 0.65 bar. Values above the
			// maximum are passed to the bar unclamped.
			_imgPropertyBase.SetFillAmount(baseAccurate / MAX_ACCURATE);
			_imgPropertyUp.SetFillAmount(previewAccurate / MAX_ACCURATE);
		} else if (value < 0) {
			ShowPreviewInfo(false);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007019, value.ToString("F1"));
			_txtPreviewValue.color = COLOR_RED;

			ShowDownArrow();

			_imgPropertyDown.SetFillAmount(baseAccurate / MAX_ACCURATE);
			_imgPropertyBase.SetFillAmount(previewAccurate / MAX_ACCURATE);
		} else {
			HidePreviewInfo();

			_imgPropertyBase.SetFillAmount(baseAccurate / MAX_ACCURATE);
		}
	}

	/// <summary>
	/// 显示当前稳定性
	/// </summary>
	private void ShowCurStabilityInfo() {
		float baseStability = BaseStability;
		float previewStability = PreviewStability;

		//显示信息
		ShowStabilityInfo(baseStability, previewStability);
	}

	/// <summary>
	/// 显示稳定性信息
	/// </summary>
	private void ShowStabilityInfo(float baseStability, float previewStability) {
		float value = previewStability - baseStability;

		// Stability follows the same pattern as accuracy, including template 1007019 and a cap of
		// MAX_STABILITY.
		_txtBaseValue.text = LanguageManager.Instance.GetValueToFormat(1007019, baseStability.ToString("F1"));

		if (value > 0) {
			ShowPreviewInfo(true);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007019, value.ToString("F1"));
			_txtPreviewValue.color = COLOR_GREEN;

			ShowUpArrow();

			_imgPropertyBase.SetFillAmount(baseStability / MAX_STABILITY);
			_imgPropertyUp.SetFillAmount(previewStability / MAX_STABILITY);
		} else if (value < 0) {
			ShowPreviewInfo(false);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007019, value.ToString("F1"));
			_txtPreviewValue.color = COLOR_RED;

			ShowDownArrow();

			_imgPropertyDown.SetFillAmount(baseStability / MAX_STABILITY);
			_imgPropertyBase.SetFillAmount(previewStability / MAX_STABILITY);
		} else {
			HidePreviewInfo();

			_imgPropertyBase.SetFillAmount(baseStability / MAX_STABILITY);
		}
	}

	/// <summary>
	/// 显示当前射击频率
	/// </summary>
	private void ShowCurFiringRateInfo() {
		float baseFiringRate = BaseFiringRate;
		float previewFiringRate = PreviewFiringRate;

		//显示信息
		ShowFiringRateInfo(baseFiringRate, previewFiringRate);
	}

	/// <summary>
	/// 显示射击频率信息
	/// </summary>
	private void ShowFiringRateInfo(float baseFiringRate, float previewFiringRate) {
		// For firing rate a smaller number counts as better, so the comparison is inverted: a
		// negative delta is shown green with the up arrow, and a positive one red with the down
		// arrow.
		float value = previewFiringRate - baseFiringRate;

		// ToString() without "F1" prints the rate in default float formatting, so whole numbers
		// show no decimals.
		_txtBaseValue.text = LanguageManager.Instance.GetValueToFormat(1007021, baseFiringRate.ToString());

		if (value < 0) {
			ShowPreviewInfo(true);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007021, value.ToString());
			_txtPreviewValue.color = COLOR_GREEN;

			ShowUpArrow();

			// InverseLerp maps FIRING_RATE_SLOW (5) to an empty bar and FIRING_RATE_FAST (-3) to a
			// full one, clamped to 0..1. For example, a rate of 1 gives (1 - 5) / (-3 - 5) = 0.5,
			// and a rate of -1 gives 0.75.
			_imgPropertyBase.SetFillAmount(Mathf.InverseLerp(FIRING_RATE_SLOW, FIRING_RATE_FAST, baseFiringRate));
			_imgPropertyUp.SetFillAmount(Mathf.InverseLerp(FIRING_RATE_SLOW, FIRING_RATE_FAST, previewFiringRate));
		} else if (value > 0) {
			ShowPreviewInfo(false);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007021, value.ToString());
			_txtPreviewValue.color = COLOR_RED;

			ShowDownArrow();

			// On a worse rate the down bar holds the base fill and the base bar drops to the
			// smaller fill of the slower preview rate.
			_imgPropertyDown.SetFillAmount(Mathf.InverseLerp(FIRING_RATE_SLOW, FIRING_RATE_FAST, baseFiringRate));
			_imgPropertyBase.SetFillAmount(Mathf.InverseLerp(FIRING_RATE_SLOW, FIRING_RATE_FAST, previewFiringRate));
		} else {
			HidePreviewInfo();

			_imgPropertyBase.SetFillAmount(Mathf.InverseLerp(FIRING_RATE_SLOW, FIRING_RATE_FAST, baseFiringRate));
		}
	}

	/// <summary>
	/// 显示当前噪音
	/// </summary>
	private void ShowCurNoiseInfo() {
		float baseNoise = BaseNoise;
		float previewNoise = PreviewNoise;

		//显示信息
		ShowNoiseInfo(baseNoise, previewNoise);
	}

	/// <summary>
	/// 显示噪音信息
	/// </summary>
	private void ShowNoiseInfo(float baseNoise, float previewNoise) {
		// Noise is also better when lower, so the green/up and red/down branches are swapped
		// relative to power.
		float value = previewNoise - baseNoise;

		_txtBaseValue.text = LanguageManager.Instance.GetValueToFormat(1007020, baseNoise.ToString("F1"));

		if (value < 0) {
			ShowPreviewInfo(true);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007020, value.ToString("F1"));
			_txtPreviewValue.color = COLOR_GREEN;

			ShowUpArrow();

			// InverseLerp from NOISE_MAX (300) to NOISE_MIN (-300) turns lower noise into a fuller
			// bar, clamped to 0..1. For example, 300 gives 0, 0 gives 0.5 and 150 gives (150 -
			// 300) / (-600) = 0.25.
			_imgPropertyBase.SetFillAmount(Mathf.InverseLerp(NOISE_MAX, NOISE_MIN, baseNoise));
			_imgPropertyUp.SetFillAmount(Mathf.InverseLerp(NOISE_MAX, NOISE_MIN, previewNoise));
		}else if (value > 0) {
			ShowPreviewInfo(false);

			_txtPreviewValue.text = LanguageManager.Instance.GetValueToFormat(1007020, value.ToString("F1"));
			_txtPreviewValue.color = COLOR_RED;

			ShowDownArrow();

			_imgPropertyDown.SetFillAmount(Mathf.InverseLerp(NOISE_MAX, NOISE_MIN, baseNoise));
			_imgPropertyBase.SetFillAmount(Mathf.InverseLerp(NOISE_MAX, NOISE_MIN, previewNoise));
		} else {
			HidePreviewInfo();

			_imgPropertyBase.SetFillAmount(Mathf.InverseLerp(NOISE_MAX, NOISE_MIN, baseNoise));
		}
	}

	/// <summary>
	/// 显示当前缩放比
	/// </summary>
	private void ShowCurSightRangeInfo() {
		// Both the minimum and maximum come from the sight contents, and a missing sight yields 0
		// for each.
		float sightRangeMinBase = BaseSightRangeMin;
		float sightRangeMaxBase = BaseSightRangeMax;
		float sightRangeMinPreview = PreviewSightRangeMin;
		float sightRangeMaxPreview = PreviewSightRangeMax;

		//显示信息
		ShowSightRangeInfo(sightRangeMinBase, sightRangeMaxBase, sightRangeMinPreview, sightRangeMaxPreview);
	}

	/// <summary>
	/// 显示缩放比信息
	/// </summary>
	private void ShowSightRangeInfo(float baseSightRangerMin, float baseSightRangeMax, float previewSightRangeMin, float previewSightRangeMax) {
		// Any change in either end of the zoom range highlights the label green. There is no red
		// case, and white must be set explicitly, otherwise the colour from an earlier call stays.
		if (baseSightRangerMin != previewSightRangeMin || baseSightRangeMax != previewSightRangeMax) {
			_txtBaseValue.color = COLOR_GREEN;
		} else {
			_txtBaseValue.color = Color.white;
		}

		// The label always shows the preview range. Both ends at 0, which is what a null sight
		// yields, use text 1007024. Equal nonzero ends, e.g. 4 and 4, use text 1007023 with "4".
		// Different ends, e.g. 2 and 8, use text 1007022 with both values.
		if (previewSightRangeMin == previewSightRangeMax) {
			if (previewSightRangeMin == 0) {
				_txtBaseValue.text = LanguageManager.Instance.GetValue(1007024);
			} else {
				_txtBaseValue.text = LanguageManager.Instance.GetValueToFormat(1007023, previewSightRangeMin.ToString());
			}
		} else {
			_txtBaseValue.text = LanguageManager.Instance.GetValueToFormat(1007022, previewSightRangeMin.ToString(), previewSightRangeMax.ToString());
		}
	}

	/// <summary>
	/// 显示当前弹夹容量
	/// </summary>
	private void ShowCurMagazineInfo() {
		int baseMagazineSize = BaseMagazineSize;
		int previewMagazineSize = PreviewMagazineSize;

		ShowMagazineInfo(baseMagazineSize, previewMagazineSize);
	}

	private void ShowMagazineInfo(int baseMagazineSize, int previewMagazineSize) {
		// Magazine size has no bars or arrows: the label shows the preview size, and only its
		// colour marks the change. Example: base 30 and preview 40 print "40" in green. Equal
		// sizes reset the colour to white so an earlier highlight does not stay.
		int addValue = previewMagazineSize - baseMagazineSize;

		if (addValue > 0) {
			_txtBaseValue.color = COLOR_GREEN;
		} else if (addValue < 0) {
			_txtBaseValue.color = COLOR_RED;
		} else {
			_txtBaseValue.color = Color.white;
		}

		_txtBaseValue.text = previewMagazineSize.ToString();
	}

	/// <summary>
	/// 加载基础枪械配置参数
	/// </summary>
	private void LoadBaseGunConfig(GunData gunData) {
		// This is the only place _gunData and _gunContent are set, so the Base and Preview getters
		// have nothing to compute from until it has run.
		_gunData = gunData;
		_gunContent = UtilsTools.FindGunContent(_gunData.GunId);

		//加载瞄准镜和枪口数据
		_sightContentBase = null;
		_muzzlePartsContentBase = null;
		_sightContentPreview = null;
		_muzzlePartsContentPreview = null;
		if (_gunData.HaveEuipSight) {
			_sightContentBase = UtilsTools.FindSightingContent(gunData.EquipSightId);
			// The preview starts equal to the base, so with no preview applied every delta is zero
			// and the row shows only base values.
			_sightContentPreview = _sightContentBase;
		}
		if (_gunData.HaveEquipMuzzleParts) {
			_muzzlePartsContentBase = UtilsTools.FindMuzzlePartsContent(gunData.EquipMuzzlePartsId);
			_muzzlePartsContentPreview = _muzzlePartsContentBase;
		}
	}

	/// <summary>
	/// 瞄准镜属性预览
	/// </summary>
	private void LoadPreviewGunConfigBySight(GunData gunData, int sightId) {
		// Reloading the base first restores the equipped state, so afterwards only the sight
		// differs between base and preview.
		LoadBaseGunConfig(gunData);

		// If the gun's table entry says it takes no sight, the base sight is dropped and the
		// preview is compared against no sight at all.
		if (!_gunContent.HaveSight) {
			_sightContentBase = null;
		}

		// The sight is not used in the power, accuracy, stability, noise, firing-rate or magazine
		// calculations. For those rows this preview leaves the delta at zero; only the SightRange
		// row changes.
		_sightContentPreview = UtilsTools.FindSightingContent(sightId);
	}

	/// <summary>
	/// 枪口属性预览
	/// </summary>
	private void LoadPreviewGunConfigByMuzzleParts(GunData gunData, int muzzlePartsId) {
		LoadBaseGunConfig(gunData);

		// Mirrors the sight preview: when the gun's table entry takes no muzzle part, the base is
		// compared as if none were fitted.
		if (!_gunContent.HaveMuzzleParts) {
			_muzzlePartsContentBase = null;
		}

		// A muzzle part affects power, accuracy, stability and noise. Firing rate, magazine size
		// and sight range ignore it.
		_muzzlePartsContentPreview = UtilsTools.FindMuzzlePartsContent(muzzlePartsId);
	}

	/// <summary>
	/// 加载下一等级配置参数
	/// </summary>
	private void LoadNextGunLvConfig() {
	}

	/// <summary>
	/// 计算Power值
	/// </summary>
	private float CalculPowerValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		// The sight argument is accepted so every getter can call with the same arguments, but it
		// is not used; only the level and muzzle part matter.
		return CalculPowerValue(gunData.GunLv, gunContent, muzzlePartsContent);
	}

	private float CalculPowerValue(int gunLv, GunContent gunContent, MuzzlePartsContent muzzlePartsContent) {
		// The result is the table value for the level, scaled by the muzzle part's percentage when
		// one is present. With no muzzle part the table value is returned unchanged.
		float power = gunContent.GetExhibitionPower(gunLv);

		if (muzzlePartsContent != null) {
			power = (1 + muzzlePartsContent.PowerParmPercent / 100) * power;
		}

		return power;
	}

	/// <summary>
	/// 计算当前准确度
	/// </summary>
	private float CalculAccurateValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculAccurateValue(gunData.GunLv, gunContent, muzzlePartsContent);
	}

	private float CalculAccurateValue(int gunLv, GunContent gunContent, MuzzlePartsContent muzzlePartsContent) {
		// Accuracy follows the same rule as power, using the muzzle part's accuracy percentage.
		float accuracy = gunContent.GetExhibitionAccurate(gunLv);

		if (muzzlePartsContent != null) {
			accuracy = (1 + muzzlePartsContent.AccuracyParmPercen / 100) * accuracy;
		}

		return accuracy;
	}

	/// <summary>
	/// 计算当前稳定性
	/// </summary>
	private float CalculStabilityValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculStabilityValue(gunData.GunLv, gunContent, muzzlePartsContent);
	}

	private float CalculStabilityValue(int gunLv, GunContent gunContent, MuzzlePartsContent muzzlePartsContent) {
		// Stability follows the same rule, using the muzzle part's stability percentage.
		float stability = gunContent.GetExhibitionStability(gunLv);

		if (muzzlePartsContent != null) {
			stability = (1 + muzzlePartsContent.StabilityParmPercen / 100) * stability;
		}

		return stability;
	}

	/// <summary>
	/// 计算当前射击频率
	/// </summary>
	private float CalculFiringRateValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculFiringRateValue(gunData.GunLv, gunContent);
	}

	private float CalculFiringRateValue(int gunLv, GunContent gunContent) {
		// Firing rate is read straight from the table by level; attachments have no effect on it.
		return gunContent.GetExhibitionFiringRate(gunLv);
	}

	/// <summary>
	/// 计算当前噪音
	/// </summary>
	private float CalculNoiseValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculNoiseValue(gunData.GunLv, gunContent, muzzlePartsContent);
	}

	private float CalculNoiseValue(int gunLv, GunContent gunContent, MuzzlePartsContent muzzlePartsContent) {
		// Noise uses the muzzle part's noise percentage. A percentage that lowers the value shows
		// as an improvement, because lower noise ranks better in ShowNoiseInfo.
		float noise = gunContent.GetExhibitionNoise(gunLv);

		if (muzzlePartsContent != null) {
			noise = (1 + muzzlePartsContent.NoiceParmPercen / 100) * noise;
		}

		return noise;
	}

	/// <summary>
	/// 计算当前弹夹容量
	/// </summary>
	private int CalculMagazineValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculMagazineValue(gunData.GunLv, gunContent);
	}

	private int CalculMagazineValue(int gunLv, GunContent gunContent) {
		// Magazine size is read straight from the table by level; attachments have no effect on
		// it.
		return gunContent.GetExhibitionMagazine(gunLv);
	}

	/// <summary>
	/// 计算当前缩放比最小值
	/// </summary>
	private float CalculSightRangeMinValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculSightRangeMinValue(sightingContent);
	}

	private float CalculSightRangeMinValue(SightingContent sightingContent) {
		// A missing sight gives 0, which ShowSightRangeInfo treats as "no sight" when both ends
		// are 0.
		float sightRangeMin = 0;

		if (sightingContent != null) {
			sightRangeMin = sightingContent.MinEnlargementFactor;
		}

		return sightRangeMin;
	}

	/// <summary>
	/// 计算当前缩放比最大值
	/// </summary>
	private float CalculSightRangeMaxValue(GunData gunData, GunContent gunContent, SightingContent sightingContent, MuzzlePartsContent muzzlePartsContent) {
		return CalculSightRangeMaxValue(sightingContent);
	}

	private float CalculSightRangeMaxValue(SightingContent sightingContent) {
		// Same fallback as the minimum: a missing sight gives 0 for the maximum.
		float sightRangeMax = 0;

		if (sightingContent != null) {
			sightRangeMax = sightingContent.MaxEnlargementFactor;
		}

		return sightRangeMax;
	}

	/// <summary>
	/// 隐藏预览信息
	/// </summary>
	private void HidePreviewInfo() {
		// Hiding the preview label also hides both arrows, because they are its children.
		_txtPreviewValue.gameObject.SetActive(false);
		_imgPropertyUp.Img.gameObject.SetActive(false);
		_imgPropertyDown.Img.gameObject.SetActive(false);
	}

	/// <summary>
	/// 显示预览信息
	/// </summary>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	private void ShowPreviewInfo(bool isUp) {
		// The up and down bars are mutually exclusive, so a bar from a previous comparison never
		// lingers.
		_txtPreviewValue.gameObject.SetActive(true);
		if (isUp) {
			_imgPropertyUp.Img.gameObject.SetActive(true);
			_imgPropertyDown.Img.gameObject.SetActive(false);
		} else {
			_imgPropertyUp.Img.gameObject.SetActive(false);
			_imgPropertyDown.Img.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 显示上箭头
	/// </summary>
	private void ShowUpArrow() {
		// Only one arrow is active at a time.
		_arrowUp.SetActive(true);
		_arrowDown.SetActive(false);
	}

	/// <summary>
	/// 显示下箭头
	/// </summary>
	private void ShowDownArrow() {
		_arrowUp.SetActive(false);
		_arrowDown.SetActive(true);
	}

	#endregion

	#region 属性

	/// <summary>
	/// 当前火力值
	/// </summary>
	private float BasePower {
		get {
			// Base getters recompute from the loaded fields on every read, using the equipped or
			// table-default attachments and the gun's current level.
			return CalculPowerValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 当前精确度
	/// </summary>
	private float BaseAccurate {
		get {
			return CalculAccurateValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 当前稳定性
	/// </summary>
	private float BaseStability {
		get {
			return CalculStabilityValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 当前射击频率
	/// </summary>
	private float BaseFiringRate {
		get {
			return CalculFiringRateValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 当前噪音值
	/// </summary>
	private float BaseNoise {
		get {
			return CalculNoiseValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 填充弹夹容量
	/// </summary>
	private int BaseMagazineSize {
		get {
			return CalculMagazineValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 当前缩放比最小值
	/// </summary>
	private float BaseSightRangeMin {
		get {
			return CalculSightRangeMinValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 当前缩放比最大值
	/// </summary>
	private float BaseSightRangeMax {
		get {
			return CalculSightRangeMaxValue(_gunData, _gunContent, _sightContentBase, _muzzlePartsContentBase);
		}
	}

	/// <summary>
	/// 预览火力
	/// </summary>
	private float PreviewPower {
		get {
			// Preview getters use the same gun and level as the base but the preview attachments,
			// so any delta comes from the attachment alone.
			return CalculPowerValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览精确度
	/// </summary>
	private float PreviewAccurate {
		get {
			return CalculAccurateValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览稳定性
	/// </summary>
	private float PreviewStability {
		get {
			return CalculStabilityValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览射速
	/// </summary>
	private float PreviewFiringRate {
		get {
			return CalculFiringRateValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览噪音
	/// </summary>
	private float PreviewNoise {
		get {
			return CalculNoiseValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览弹夹容量
	/// </summary>
	private int PreviewMagazineSize {
		get {
			return CalculMagazineValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览缩放比最小值
	/// </summary>
	private float PreviewSightRangeMin {
		get {
			return CalculSightRangeMinValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	/// <summary>
	/// 预览缩放比最大值
	/// </summary>
	private float PreviewSightRangeMax {
		get {
			return CalculSightRangeMaxValue(_gunData, _gunContent, _sightContentPreview, _muzzlePartsContentPreview);
		}
	}

	#endregion

	#region 表格

	/// <summary>
	/// Shared by all rows: green marks an improvement and red a loss, on both the delta labels and
	/// the base label.
	/// </summary>
	private static Color COLOR_GREEN = new Color(167f / 255f, 1, 0);
	private static Color COLOR_RED = Color.red;

	#endregion
}
