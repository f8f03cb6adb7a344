/*
 * Fires two ShootingStar effects from one point, one to the money shooting point and one to the
 * fame shooting point. Playing stays true while either effect is still running.
 */
using UnityEngine;

public class DNTEarnAnimation : MonoBehaviour {

	public ShootingStar ShootToMoney;
	public ShootingStar ShootToFame;
	
	public bool Playing
	{
		get { return (ShootToFame.isPlaying || ShootToMoney.isPlaying);
			} 
	}
	
	public void ShotAllTo(Vector3 start_point)
	{
		Transform m_transform	= Dranorel.Apps.Money.ShootingPoint.transform;
		Transform f_transform	= Dranorel.Apps.Fame.ShootingPoint.transform;
		
		// slope
		float slope_m	= Mathf.Abs((start_point.y-m_transform.transform.position.y)/(start_point.x-m_transform.transform.position.x));
		float slope_f	= Mathf.Abs((start_point.y-f_transform.transform.position.y)/(start_point.x-f_transform.transform.position.x));
		 
		if(slope_f > slope_m)
		{
			ShootToFame.Speed	= 1f;
			ShootToMoney.Speed	= slope_m/slope_f;
		}
		else
		{
			ShootToMoney.Speed	= 1f;
			ShootToFame.Speed	= slope_f/slope_m;
		}
		
		ShootToMoney.Shoot(start_point, m_transform.position);
		ShootToFame.Shoot(start_point, f_transform.position);
	}
	
	public void Clear()
	{
		ShootToMoney.Clear();
		ShootToFame.Clear();
	}
}
