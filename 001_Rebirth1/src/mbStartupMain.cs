/*
 * Runs the startup sequence: waits for the game manager to be ready, logs in, creates a character
 * for a new user, then changes to the StartupTitle scene. StartupSeq sets m_stat to a waiting
 * state before each request and polls it every frame. The login and character callbacks move it to
 * an OK or FAIL state to end the wait, and onLogin also records the user state that decides
 * whether a character is created.
 */
using System.Collections.Generic;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Network;
using UnityEngine;

public class mbStartupMain : MonoBehaviour,LoginListener.IEventListener,CreateCharacterListener.IEventListener{
    private enum eStat{
        NONE,
        CACHING,
        LOGIN,
        LOGIN_OK,
        LOGIN_FAIL,
        CREATE_CHARA,
        CREATE_CHARA_OK,
        CREATE_CHARA_FAIL,
    }
    private eStat m_stat    = eStat.NONE;
    private LoginResponse.UserState m_isNewUser = LoginResponse.UserState.Created;

    void Start () {
		Rebirth1.Common.cTouchEffect.Start();
        m_stat              = eStat.NONE;
        StartCoroutine( StartupSeq() );
    }

    // Update is called once per frame
    void Update () {
    
    }

    private IEnumerator StartupSeq(){
        m_stat              = eStat.CACHING;
        mbGameManager.Startup();
        while(!mbGameManager.IsReady()){
           yield return 0;
        }

        // Reset before login so that only a successful login reporting a new user leads to
        // character creation; a failed login keeps Created.
        m_isNewUser         = LoginResponse.UserState.Created;
        m_stat              = eStat.LOGIN;
        putText( "Login....." );
        RequestHelper.login( this,false );
        while( m_stat == eStat.LOGIN ){
            yield return 0;
        }
        // Each login result stays on screen for three seconds before the sequence goes on.
        switch( m_stat ){
            case eStat.LOGIN_FAIL:
                putText("Login Failed.");
                yield return new WaitForSeconds(3.0f);
                break;
            case eStat.LOGIN_OK:
                putText("Login OK.");
                yield return new WaitForSeconds(3.0f);
                break;
            default:
                Logger.error("illegal stat");
                break;
        }

        if( m_isNewUser == LoginResponse.UserState.Newer ){
            //キャラを作る
            m_stat	        = eStat.CREATE_CHARA;
            putText( "Create Character..." );
            RequestHelper.createCharacter(this,"TestUser01",false);
            // Both success and failure end this wait, and the scene change below follows either
            // way.
            while( m_stat == eStat.CREATE_CHARA ){
                yield return 0;
            }

        }

        cSceneManager.ChangeScene("StartupTitle",true,false);
    }

    private void putText(string message){
        // Writes to the GUIText component of this object.
        guiText.text    = message;
    }
    private void putText(float progress){
        guiText.text    = string.Format("Caching...{0}%",(int)(progress*100));
    }

    public void onLogin(LoginResponse arg){
        m_isNewUser  = arg.State;
        m_stat          = eStat.LOGIN_OK;

    }

    public void onLoginFailed(int errorCode){
        m_stat          = eStat.LOGIN_FAIL;
    }

    public void onLoginProgress(float p){}

    public void onCreateCharacter(CreateCharacterResponse response){
        Logger.info("onCreateCharacter()");
        m_stat          = eStat.CREATE_CHARA_OK;
    }
    public void onCreateCharacterFailed(int errorCode){
        Logger.info("onCreateCharacterFailed()");
        m_stat          = eStat.CREATE_CHARA_FAIL;
    }
    public void onCreateCharacterProgress(float p){}
}
