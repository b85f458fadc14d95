using UnityEngine;

/// <summary>
/// The daily attendance window.
/// </summary>
public class Attendance : MonoBehaviour
{
	public void HideAttendance()
	{
		UIManager.Instance.Attendance.Show(false);
	}
}
