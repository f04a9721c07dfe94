/*
 * Game part that shows the singing room. Entering resets the role module, listens for the
 * scene-load-succeeded message and loads the scene through a nested asset-bundle loader. After the
 * load, that loader creates the player's own avatar, waits for it, then sets its follow-camera
 * values. When the message arrives, the listener removes itself and opens the singer room dialog
 * with the entry data and a callback back to the public stage. Quit releases roles, frees unused
 * assets, removes the listener and calls the finish callback.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using GameProcess;
using NdGui;
using MessageHelper;
using BS.PubStruct.Model.Scence;
using System;
using NGUIWinManager;
using SRFramework;
using Context;
using GameRole.Model;
using NDFaceAdapter;
using BS_RoleControler;

namespace KTVSpace
{
	public class KTVSpacePart : BaseGamePart
	{
		private const string ScenePath = "scene/singingroom";
		/// <summary>
		/// Held until the scene loads; it is cast to singer info for the dialog, so any other type
		/// arrives there as null.
		/// </summary>
		private object _data;
		private GameRole.Plugin.LSGameRoleModule _roleModule;
		public override string Key
		{
			get { return "GamePart_KTVSpace"; }
		}

		public override void Enter(object data)
		{
			_data = data;
			// Clears a role module left from an earlier entry before a new one is made.
			ReleaseRole();
			_roleModule = new GameRole.Plugin.LSGameRoleModule();
			_roleModule.Initialize(null);
			MessageHelper.MessageHelper.AddListener<ChangeSceneData>("LearningSpace_SceneManager.SceneLoadSucceed", LoadSceneFinish);
			_abSceneLoader.LoadScene(ScenePath);
		}

		public override void Quit(Action finishCb)
		{
			ReleaseRole();
			Resources.UnloadUnusedAssets();
			GC.Collect();
			// Removing again covers a quit that happens before the load message arrived.
			MessageHelper.MessageHelper.RemoveListener<ChangeSceneData>("LearningSpace_SceneManager.SceneLoadSucceed", LoadSceneFinish);
			if (finishCb != null)
			{
				finishCb();
			}
		}

		private void ReleaseRole()
		{
			GameRoleManager.Release();
			if (_roleModule != null)
			{
				_roleModule.Quit();
				_roleModule = null;
			}
		}

		void LoadSceneFinish(ChangeSceneData noUse)
		{
			// Unsubscribing here means the dialog opens once per load.
			MessageHelper.MessageHelper.RemoveListener<ChangeSceneData>("LearningSpace_SceneManager.SceneLoadSucceed", LoadSceneFinish);
			var room = WindowManager.Instance.ShowWindow("DlgSingerRoom", null) as Summary.GameLogic.SingerSpace.DlgSingerRoom;
			room.InitData(_data as Summary.GameLogic.SingerSpace.Data.SingerInfo, BackToPublicStage);
		}

		public static void BackToPublicStage()
		{
			GameProcessor.Instance.PartsMgr.ChangeGamePart("GamePart_PublicStage", null);
		}

		KTVSceneLoader _abSceneLoader = new KTVSceneLoader();
		class KTVSceneLoader : ABSceneLoader
		{
			public override Camera GetMainCamera()
			{
				GameObject goCam = GameObject.Find("Main Camera");
				if (goCam == null || goCam.GetComponent<Camera>() == null)
				{
					return Camera.main;
				}
				else
				{
					return goCam.GetComponent<Camera>();
				}
			}

			protected override IEnumerator OnPostSceneLoad(bool isSuccess)
			{
				yield return CreateGameRole();
				yield return base.OnPostSceneLoad(isSuccess);
			}

			private IEnumerator CreateGameRole()
			{
				bool isCompleted = false;

				// The current role's name is used first, then the bundle nickname if that is null
				// or empty.
				var name = GameProcessor.Instance?.CurrentRoleInfo?.roleName;
				if (string.IsNullOrEmpty(name))
				{
					name = ApplicationContext.Instance.GetBundle().GetValue<string>("UserInfo.NickName");
				}

				string userID = ApplicationContext.Instance.GetBundle().GetValue("UserInfo.UserId")?.ToString();
				var genderObj = ApplicationContext.Instance.GetBundle().GetValue("UserInfo.Gender");
				// The account id stands in when the user id is missing or empty.
				if (string.IsNullOrEmpty(userID))
				{
					userID = ApplicationContext.Instance.GetBundle().GetValue("UserInfo.AccountId").ToString();
				}

				string gender = string.Empty;
				if (genderObj != null)
				{
					gender = genderObj.ToString();
				}

				int genderInt;
				//性别转换
				if (string.IsNullOrEmpty(gender))
				{
					genderInt = 1; //默认值
				}
				else if (!int.TryParse(gender, out genderInt))
				{
					genderInt = 1;  //转换失败时
				}
				// Gender is passed as genderInt - 1, so "1" gives 0 and "2" gives 1; a missing or
				// unparsable gender gives 0.
				NDFaceAdapter.NDFaceAdapter.CreateMyself(name, userID, genderInt - 1, new Vector3(-2.74824f, 128.0134f, -30.2977f), new Vector3(0f, 0f, 0f), delegate (GameRole.Model.GameRole role)
				{
					isCompleted = true;
				}, 2, true);

				// The creation callback must fire before the own role is read back below.
				yield return new WaitUntil(() => isCompleted);
				yield return new WaitForEndOfFrame();

				var myself = GameRoleManager.GetInstance().GetMySelf();
				if (myself != null)
				{
					var old = myself.ControllerCameraConfig;
					// A fresh config is made when none exists, so the distance, pitch and yaw
					// below are always applied.
					if (old == null)
					{
						old = new BSCameraConfig();
					}
					old.Distance = 2.95f;
					old.Pitch = -1f;
					old.Yaw = 0f;
					myself.ControllerCameraConfig = old;
				}
			}
		}
	}
}
