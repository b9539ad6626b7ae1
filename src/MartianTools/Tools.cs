/*
 * Same Unix-seconds timestamp as the Martian namespace's Tools, for code in this namespace.
 */
using System;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using System.Security.Cryptography;




namespace MartianTools
{
	// 工具类
	public class Tools
	{

		public static string getNowTimeStamp()
		{
			long now = 0;
			DateTime nowTime = DateTime.Now;
			nowTime = nowTime.ToUniversalTime();
			// Subtracts the epoch's tick count; 10,000,000 ticks make one second.
			now = (nowTime.Ticks - 621355968000000000) / 10000000;
			return now.ToString();
		}

	}
}
