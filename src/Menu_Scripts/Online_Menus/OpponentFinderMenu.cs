/*
 * Plays the matchmaking screen. The player's card slides in with the sprite of the selected
 * character, and the loading indicator and versus badge appear. A coroutine reveals the opponent
 * card after three seconds, then closes the online menu and starts play two seconds later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Menu_Scripts.Online_Menus
{
    public class OpponentFinderMenu : MonoBehaviour
    {
        public Image playerImage, opponentImage;

        public Text playerNameText, opponentNameText;

        public Text playerRankText, opponentRankText;

        public GameObject playerContainer, opponentContainer;

        public GameObject loadingContainer;

        public GameObject vsContainer;

        void OnEnable()
        {
            // A character must be chosen through CharacterSelectManager.Select first, since
            // selectedCharacter is static and starts null.
            playerImage.sprite = CharacterSelectManager.selectedCharacter.characterImage.sprite;
            // Names beginning with User@ are replaced by a fixed guest label.
            playerNameText.text = GameManager.instance.player.UserName.StartsWith("User@") ? Fa.faConvert("کاربر مهمان") :Fa.faConvert(GameManager.instance.player.UserName);

            // Starts 700 units to the left and slides to x 0 over one second; the opponent card
            // mirrors this from the right.
            playerContainer.transform.localPosition = new Vector3(-700, playerContainer.transform.localPosition.y, 0);
            playerContainer.transform.DOLocalMoveX(0, 1);

            opponentContainer.SetActive(false);

            loadingContainer.SetActive(true);


            vsContainer.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            vsContainer.transform.DOScale(1, 2).SetEase(Ease.OutElastic);
            vsContainer.SetActive(true);

            StartCoroutine(OpponentFound());
        }

        /// <summary>
        /// Unity stops this coroutine if the object is deactivated, so play starts only if the menu
        /// stays active for the full five seconds.
        /// </summary>
        private IEnumerator OpponentFound()
        {
            yield return new WaitForSeconds(3f);
            opponentContainer.transform.localPosition = new Vector3(700, opponentContainer.transform.localPosition.y, 0);
            opponentContainer.SetActive(true);
            opponentContainer.transform.DOLocalMoveX(0, 1);

            loadingContainer.SetActive(false);

            yield return new WaitForSeconds(2f);
            OnlineMenuManager.instance.TurnOffMenu();
            OnlineGameplayScripts.instance.StartPlaying(-1);

        }
    }

}
