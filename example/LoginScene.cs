// The host's part: the login scene. ui (kept across scenes), mg_sl and lg with its panels, inputs and sprites.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	static partial void Login()
	{
		Common();
		string E(object v) => Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)));

		ui u = Obj("ui").AddComponent<ui>();
		u.audioTemp = Obj("login_bgm", u.transform).AddComponent<AudioSource>();
		u.audioTemp.clip = new AudioClip { name = "login_bgm" };
		u.audioTemp.loop = true;
		for (int lv = 0; lv < 30; lv++) u.x_t.Add(E(50 * lv * (lv + 1)));   // exp to reach level lv + 1
		u.runeStatList = new string[22];                                     // one per stat index (mg_g.sInfoName)
		for (int i = 0; i < u.runeStatList.Length; i++) u.runeStatList[i] = E(0);

		Add<mg_sl>("mg_sl");

		lg l = Obj("lg").AddComponent<lg>();
		GameObject login = Obj("loginPanel", l.transform), reg = Obj("registerPanel", l.transform, false);
		l.allObj = new[] { login, reg };
		l.allSprite = new[] { Obj("bgm_on", l.transform).AddComponent<UISprite>() };
		l.lgSprite = new[] { Obj("remember_on", login.transform).AddComponent<UISprite>() };
		l.lgInput = new[] { Obj("lg_id", login.transform).AddComponent<UIInput>(), Obj("lg_pass", login.transform).AddComponent<UIInput>() };
		l.rgInput = new UIInput[5];
		string[] rg = { "rg_id", "rg_pass", "rg_pass2", "rg_email", "rg_name" };
		for (int i = 0; i < 5; i++) l.rgInput[i] = Obj(rg[i], reg.transform).AddComponent<UIInput>();
	}
}
