/*
 * Plays scripted camera fly-throughs with DOTween at the start of a mission. Start first switches
 * on every object in levelObjects and off every object in offObjects. On level 1 it then flies the
 * camera in and calls level1, which shakes and drops the bridge; once the bridge lands, the camera
 * is hidden, the briefing opens and the highlight appears. level2 and level6 are public entry
 * points that chain tweens through OnComplete callbacks, so each leg starts only after the
 * previous one ends, and level6 finishes by invoking atAnimEnd.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MissionAI : MonoBehaviour
{
     public GameManager gm;
     public MissionUI mUI;
     public GameObject cam;
     public GameObject bridge;
     public GameObject highlighted;
     public GameObject[] levelObjects;
     public GameObject[] offObjects;
     public UnityEvent atAnimEnd;
     
     void Start()
     {
          // Activation runs before the level check, so these lists apply on every level.
          for (int i = 0; i < levelObjects.Length; i++)
          {
               levelObjects[i].SetActive(true);
          }
          for (int i = 0; i < offObjects.Length; i++)
          {
               offObjects[i].SetActive(false);
          }
          if (Preferences.Instance.Level==1)
          {
               cam.transform.DOLocalRotate(new Vector3(31.43f, -127.5f, 0), 2, RotateMode.Fast);
               // The 2 s rotation and the 5 s move start together, and level1 waits for the longer
               // move.
               cam.transform.DOLocalMove(new Vector3(-12542.8f, -241.7994f, -13850.35f), 5, false).OnComplete(() => level1());
          }
          
     }

     public void level1()
     {
          // Shakes for 5 s with strength 10, vibrato 10 and randomness 90, then tips the bridge to
          // -125 on X in 1 s while it sinks to local Y -251.19 over 3 s.
          bridge.transform.DOShakeRotation(5, 10, 10, 90).OnComplete(() => 
          {         
               bridge.transform.DOLocalRotate(new Vector3(-125, 0, 0), 1, RotateMode.Fast);
               bridge.transform.DOLocalMoveY(-251.19f, 3, false).OnComplete(() => 
               {
                    // This runs after the 3 s drop, which outlasts the 1 s tip, so the bridge has
                    // settled by then.
                    cam.SetActive(false);
                    mUI.btnOpenBriefing();
                    highlighted.SetActive(true);
               }); 
          } );
     }

     public void level2()
     {
          // The rotation waits 4 s and then takes 5 s. Only after it ends does a 10 s linear move
          // start, followed by a final 5 s move and rotation that run together.
          cam.transform.DOLocalRotate(new Vector3(27.182f, -105.831f, 0.6620001f), 5, RotateMode.Fast).SetDelay(4).
          OnComplete(() => cam.transform.DOLocalMove(new Vector3(1279.4f, 31f , -2395.9f), 10, false).SetEase(Ease.Linear).OnComplete(()=> 
          {
          cam.transform.DOLocalMove(new Vector3(1262.6f, 25f , -2404.8f), 5, false).SetEase(Ease.Linear);
          cam.transform.DOLocalRotate(new Vector3(14.887f, -51.401f, 3.156f), 5, RotateMode.Fast);
          } ));
          
     }

     public void level6()
     {
          cam.transform.DOLocalRotate(new Vector3(31.902f,32.315f,0), 15, RotateMode.Fast).SetDelay(5);
          // Rotation and move share the 5 s delay and 15 s duration, so they end together; the
          // legs that follow add SetDelay pauses of 2 s and 4 s.
          cam.transform.DOLocalMove(new Vector3(595.5996f, 68.63142f , 2133.233f), 15, false).SetDelay(5).SetEase(Ease.Linear).OnComplete(()=> 
          {
               cam.transform.DOLocalRotate(new Vector3(20.042f,33.174f,0), 10, RotateMode.Fast); 
               cam.transform.DOLocalMove(new Vector3(620.5424f, 24.50211f , 2189.571f), 10, false).SetEase(Ease.Linear).OnComplete(()=> 
               {
               cam.transform.DOLocalMove(new Vector3(557.5111f, 66.52394f , 2093.155f), 10, false).SetEase(Ease.Linear).SetDelay(2).OnComplete(()=> 
               {
                    cam.transform.DOLocalRotate(new Vector3(8.852f,-43.085f,0.119f), 6, RotateMode.Fast); 
                    cam.transform.DOLocalMove(new Vector3(433.2942f, 49.6625f , 2140.142f), 10, false).SetEase(Ease.Linear).SetDelay(4).OnComplete(()=> 
                    {
                         cam.transform.DOLocalRotate(new Vector3(12.479f,124.514f,0), 15, RotateMode.Fast); 
                         cam.transform.DOLocalMove(new Vector3(402.494f, 24.8501f , 2160.367f), 10, false).SetEase(Ease.Linear).SetDelay(4).OnComplete(()=>
                         {
                              atAnimEnd.Invoke();
                         }); 
                    });
                    
               });
                
          });
          } );
          
     }
}
