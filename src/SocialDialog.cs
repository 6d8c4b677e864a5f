/*
 * Works as an accordion over the friend list: the object named "Open" marks the single expanded
 * entry. FriendButton toggles the pressed entry, closing any other open sibling first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialDialog : Dialog
{
    public void CloseBtn()
    {
        this.Close();
    }
    public void FriendButton(Animator animator)
    {
      
            if (animator.transform.name != "Open"){

                // Searches from the last sibling down. For example, with index 2 open and index 0
                // pressed, index 2 is renamed "Friend2" and closes.
                for (int i = animator.transform.parent.childCount-1 ;i >=0 ; i--) {
                    if (animator.transform.parent.GetChild(i).name == "Open") {
                    
                        Transform friendList = animator.transform.parent;
                        friendList.GetChild(i).name = "Friend" + i;
                        friendList.GetChild(i).GetComponent<Animator>().Play("CloseFriendBTN");
                        break;
                    }
                
                }
                animator.Play("OpenFriendBTN");
                animator.transform.name = "Open";
                return;
            }

            animator.Play("CloseFriendBTN");
            animator.transform.name = "Friend" + animator.transform.GetSiblingIndex();

        
    }

}
