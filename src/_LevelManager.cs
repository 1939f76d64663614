/*
 * Runs the level sequence as a state machine on the level field. Update watches the player's z
 * position to start each fight, and watches the matching Maestros entry to tell when that fight
 * has ended. Starting a fight tells that entry's _Maestro component to keep time and sets its
 * startTrigger. Finishing a fight passes completion text, a checkpoint, near and far boundaries
 * and a light intensity to viewController. Once the third entry is gone, gameOver on
 * viewController is called after a four second delay.
 */
using UnityEngine;

public class _LevelManager : MonoBehaviour {

        public LevelStatus level;
        /// <summary>
        /// Needs at least three entries, indexed 0 to 2 for the three fights. An entry counts as
        /// finished once it compares equal to null, which Unity reports for destroyed objects.
        /// </summary>
        public GameObject[] Maestros;

        
        void Update () {
                //level 0: intro, sweet driving, stop at given point
                if ((viewController.S.gameStatus == gameMode.play) && (level == LevelStatus.noLevel)) {
                        // Play mode is checked only for this first transition; the later ones test
                        // level alone.
                        if (PlayerController.S.transform.position.z > 20f) {
                                level = LevelStatus.firstFight;
                                startFirstFight();
                        }
                }

                //level 1
                if (Maestros[0]==null && (level == LevelStatus.firstFight)) {
                        finishedFirstFight();
                }
                if (level == LevelStatus.firstFightDone) {
                        if (PlayerController.S.transform.position.z > 90f) {
                                level = LevelStatus.secondFight;
                                startSecondFight();
                        }
                }

                //level 2
                if (Maestros[1] == null && (level == LevelStatus.secondFight)) {
                        // finishedSecondFight itself sets level to thirdFight, so this assignment
                        // must come after the call. It leaves the state at secondFightDone, so the
                        // z > 160 check below can start the third fight.
                        finishedSecondFight();
                        level = LevelStatus.secondFightDone;
                }
                if (level == LevelStatus.secondFightDone) {
                        if (PlayerController.S.transform.position.z > 160f) {
                                startThirdFight();
                                level = LevelStatus.thirdFight;
                        }
                }

                //level 3
                if (Maestros[2] == null && (level == LevelStatus.thirdFight)) {
                        level = LevelStatus.gameOver;
                        endGame();
                }
        }

        void startFirstFight() {
                //call maestro to start keeping time and the converation
                Maestros[0].GetComponent<_Maestro>().StartKeepingTime();
                Maestros[0].GetComponent<_Maestro>().startTrigger = true;
        }

        void finishedFirstFight() {
                level = LevelStatus.firstFightDone;
                viewController.S.levelCompleteText("Tutorial","");
                viewController.S.setCheckpoint(new Vector3(10,0,90));
                viewController.S.setNearFarBoundaries(-20f, 130f);
                viewController.S.setLightIntensity(0.6f);
        }

        void startSecondFight() {
                //call maestro to start keeping time and the converation
                Maestros[1].GetComponent<_Maestro>().StartKeepingTime();
                Maestros[1].GetComponent<_Maestro>().startTrigger = true;

                // Passes 77 and 130 as the near and far boundaries. 130 repeats the far value set
                // in finishedFirstFight, so only the near edge moves.
                viewController.S.setNearFarBoundaries(77f, 130f);
        }
        void finishedSecondFight() {
                level = LevelStatus.thirdFight;
                viewController.S.levelCompleteText("YnvaderZ", "https://lmms.io/lsp/?action=show&file=3430");
                viewController.S.setCheckpoint(new Vector3(20, 0, 160));
                viewController.S.setNearFarBoundaries(77f, 210f);
                viewController.S.setLightIntensity(0.2f);
                viewController.S.crickets.Play();
        }

        void startThirdFight() {
                //call maestro to start keeping time and the converation
                Maestros[2].GetComponent<_Maestro>().StartKeepingTime();
                Maestros[2].GetComponent<_Maestro>().startTrigger = true;

		viewController.S.setNearFarBoundaries(145f, 210f);
        }

        void endGame() {
                viewController.S.levelCompleteText("free dancing tonigth", "https://lmms.io/lsp/?action=show&file=1858");
                viewController.S.setLightIntensity(0f);
                // Invoke finds the method by its name string, so renaming callGameOver breaks this
                // delayed call.
                Invoke("callGameOver", 4f);

        }
        void callGameOver() { 
                viewController.S.gameOver();
        }

}

public enum LevelStatus {
        noLevel,
        firstFight,
        firstFightDone,
        secondFight,
        secondFightDone,
        thirdFight,
        thirdFightDone,
        gameOver
}
