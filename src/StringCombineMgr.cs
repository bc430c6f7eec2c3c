using System.Text;

/// <summary>
/// Builds the strings the managers need: query text, resource paths of tools, costume modules,
/// cards and cities, and the condition and effect texts shown on items (through LocalizationText).
/// </summary>
public class StringCombineMgr : Singleton<StringCombineMgr>
{
	protected StringBuilder sb = new StringBuilder();

	/// <summary>
	/// Joins the parts in order; null parts are skipped.
	/// </summary>
	public string CombineAllString(params string[] arstr)
	{
		sb.Length = 0;
		for (int i = 0; i < arstr.Length; ++i)
		{
			sb.Append(arstr[i]);
		}
		return sb.ToString();
	}

	// resource paths
	public string CombineToolPath(int itype, int index)
	{
		return CombineAllString("Kitchen/", itype.ToString(), "/", index.ToString());
	}

	/// <summary>
	/// igroup is the module group (costume type + 1).
	/// </summary>
	public string CombineModulePath(int igroup, string strname)
	{
		return CombineAllString("Custom/", igroup.ToString(), "/", strname);
	}

	public string CombineCardPath(string strpath, int itype, int istep)
	{
		return CombineAllString("Card/", itype.ToString(), "/", istep.ToString(), "/", strpath);
	}

	public string CombineCityPath(string strpath)
	{
		return CombineAllString("City/", strpath);
	}

	// texts
	public string GetCondText(int icondtype, ulong ulvalue)
	{
		return string.Format(LocalizationText.GetText(CombineAllString("cond_", icondtype.ToString())), ulvalue);
	}

	public string GetCondText(int icondtype, int ivalue)
	{
		return GetCondText(icondtype, (ulong)ivalue);
	}

	/// <summary>
	/// Cook the food up to the step's count: the food's name, the goal, the count so far and the
	/// step (1-based).
	/// </summary>
	public string GetFoodCondText(int icondvalue, int icur, int istep, int index)
	{
		return string.Format(LocalizationText.GetText("cond_food"),
			LocalizationText.GetText(Singleton<TCDataMgr>.Instance.foodDataList[index].Name), icondvalue, icur, istep + 1);
	}

	/// <summary>
	/// Effect values are thousandths (25 is +2.5%), except the kinds the data applies as a
	/// multiplier in tenths (20 is x2) or as a whole number (seconds, points), as TCDataMgr reads them.
	/// </summary>
	protected string GetEfcValueText(int iefctype, int isubtype, int iefcvalue)
	{
		if ((iefctype == 0 && isubtype == 1) || (iefctype == 1 && isubtype == 3) || (iefctype == 9 && isubtype == 1) || iefctype == 16)
		{
			return CombineAllString("x", (iefcvalue / 10f).ToString("0.#"));
		}
		if ((iefctype == 0 && isubtype == 5) || (iefctype == 7 && ((isubtype >= 5 && isubtype <= 8) || isubtype == 10 || isubtype == 13)))
		{
			return iefcvalue.ToString("#,0");
		}
		return CombineAllString((iefcvalue / 10f).ToString("0.#"), "%");
	}

	/// <summary>
	/// A negative effect type means no effect, which shows as an empty text.
	/// </summary>
	public string GetEfcText(int iefctype, int isubtype, int iefcvalue)
	{
		if (iefctype < 0)
		{
			return string.Empty;
		}
		return string.Format(LocalizationText.GetText(CombineAllString("efc_", iefctype.ToString(), "_", isubtype.ToString())),
			GetEfcValueText(iefctype, isubtype, iefcvalue));
	}

	public string GetEfcTextAdd(int iefctype, int isubtype, int iefcvalue)
	{
		return CombineAllString("+", GetEfcValueText(iefctype, isubtype, iefcvalue));
	}

	public string GetEfcTextNextLv(int iefctype, int isubtype, int iefcvalue)
	{
		return string.Format(LocalizationText.GetText("all_nextlv"), GetEfcValueText(iefctype, isubtype, iefcvalue));
	}
}
