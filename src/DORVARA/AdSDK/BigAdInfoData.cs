using UnityEngine;
using System.Collections.Generic;

namespace DORVARA.AdSDK
{
	/// <summary>
	/// Big ad info 
	/// </summary>
	public class BigAdInfoData
	{

		// static  inctance 
		private static BigAdInfoData _inctance ;
		
		public BigAdInfoData ()
		{
			
		}
		static BigAdInfoData()
		{
			_inctance =  new BigAdInfoData();
		}
		public static BigAdInfoData Inctance {
			get{
				
				return _inctance ;
			}
		}
		/// <summary>
		/// Gets or sets the ad info list.
		/// </summary>
		/// <value>The big as info list.</value>
		public List<BigAdInfo> BigAsInfoList {
			get;
			set;
		}
		/// <summary>
		/// Gets the ad count.
		/// </summary>
		/// <value>The ad count.</value>
		public int AdCount {
			get{
				if(BigAsInfoList == null){
					// -1 means no list has been assigned, distinct from 0 for an empty list.
					return -1 ;
				}
				return  BigAsInfoList.Count;
			}
		}
		private int _currentAdIndex;
		/// <summary>
		/// Gets or sets the index of the current ad.
		/// </summary>
		/// <value>The index of the current ad.</value>
		public int CurrentAdIndex {
			get{ return  _currentAdIndex; }
			// Out-of-range values fall back to 0. The list must be assigned before setting.
			set{ if (value < 0 || value > BigAsInfoList.Count -1 ) {
					value = 0 ;
				}
				_currentAdIndex = value ;}
		}
		/// <summary>
		/// Currents the ad info.
		/// </summary>
		/// <returns>The ad info.</returns>
		public BigAdInfo CurrentAdInfo ()
		{
			if (AdCount <= 0) {
				return null;
			}

			// Picks a random ad and ignores CurrentAdIndex; the upper bound of Range is exclusive
			// for ints.
			int randomIndex = UnityEngine.Random.Range (0, BigAsInfoList.Count);
		
			return BigAsInfoList [randomIndex];
		}
	
		public void refreshAdInfo(){
			// Advances one place and wraps to 0 after the last entry, e.g. with 3 ads, 2 becomes
			// 0.
			CurrentAdIndex = _currentAdIndex+1;

		}
	}
}
