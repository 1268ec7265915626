{
  "AndAdMobFlag": "false",
  "AndUnityAds": "50",
  "AndChartboost": "50",
  "FreeCoinWait": "180",
  "VideoWaitCnt": "10",
  "InstWaitCnt": "2",
  "EveryplayURL": "https://everyplay.com/emoticon-tag-/videos"
}
