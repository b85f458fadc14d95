/// <summary>
/// Text numbers, each within its StringCategory.
/// </summary>
public enum eStringTable
{
	eText_PVP_410 = 410,
	eText_PVP_411 = 411,
	eText_Result_1020 = 1020,
	eText_Result_1021 = 1021,
	eText_Result_1022 = 1022,
	eText_Common_1384 = 1384,
	eText_Common_1735 = 1735,
	eText_Notice_2897 = 2897,
	eText_Tutorial_3000 = 3000,
}
