/*
 * Base for one step of a larger sequence, offering hooks for start, per-frame update, end, GUI
 * drawing and the back button. isEnd and getNextPhase decide when to leave the step and which
 * tSequence value comes next. Coroutines run on the MonoBehaviour given to the constructor, and
 * startButtonWait uses one to keep IsButtonWait true until a click anywhere on screen.
 */
using Rebirth1.Duel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rebirth1.Custom
{
	/*!	@brief	複雑なシーケンスを部品化するための基底クラス
	*/
	public	abstract	class	cSubSequence<tSequence>
	{
		//----------------------------------------------------------
		/*!	@brief	コンストラクタ
		*/
		//----------------------------------------------------------
		public	cSubSequence()
		{
		}

		//----------------------------------------------------------
		/*!	@brief	所属するMonoBehaviourを引数に取る
		*/
		//----------------------------------------------------------
		public	cSubSequence( MonoBehaviour parent )
		{
			m_Parent = parent;
		}



		//----------------------------------------------------------
		/*!	@brief	毎ループ処理を行う
		*/
		//----------------------------------------------------------
		public	virtual	void	update(){}

		//----------------------------------------------------------
		/*!	@brief	終了判定を返す
		*/
		//----------------------------------------------------------
		public	virtual	bool	isEnd(){return true;}

		//----------------------------------------------------------
		/*!	@brief	次のシーケンスのIDを返す
		*/
		//----------------------------------------------------------
		public	abstract	tSequence	getNextPhase();

		//----------------------------------------------------------------
		/*!	@brief	開始時に呼ばれる
		*/
		//----------------------------------------------------------------
		public	virtual	void	start(){}

		//----------------------------------------------------------------
		/*!	@brief	終了時に呼ばれる
		*/
		//----------------------------------------------------------------
		public	virtual	void	end(){}

		//----------------------------------------------------------------
		/*!	@brief	OnGUI相当
		*/
		//----------------------------------------------------------------
		public	virtual	void	onGUI(){}



		//----------------------------------------------------------------
		/*!	@brief	戻るボタンを押したとき呼ばれる
		*/
		//----------------------------------------------------------------
		public	virtual	void	back(){}



		//------------------------------------------------------------------------
		/*!	@brief	コルーチンに処理を渡す
		*/
		//------------------------------------------------------------------------
		public	void	StartCoroutine( IEnumerator routine )
		{
			// With the parameterless constructor there is no parent, so the routine is only logged
			// as an error and never started.
			if( m_Parent == null )
			{
				Debug.LogError( "Parent is null." );
			}
			else
			{
				m_Parent.StartCoroutine( routine );
			}
		}



		//----------------------------------------------------------------
		/*!	@brief	タッチ待ちを開始する
		*/
		//----------------------------------------------------------------
		protected	void	startButtonWait()
		{
			// The flag is set before the coroutine starts, and without a parent it is never
			// cleared.
			m_isButtonWait = true;
			StartCoroutine( waitCoroutine() );
		}



		//----------------------------------------------------------------------
		/*!	@brief	画面どこかのクリック待ち
		*/
		//----------------------------------------------------------------------
		private	IEnumerator	waitCoroutine()
		{
			// Skips the current frame before polling, then checks for a click once per frame.
			yield return null;
			while( !Rebirth1.Duel.Common.anywhereClick() )
			{
				yield return null;
			}
			m_isButtonWait = false;
		}
		//------------------------------------------------------------------------
		/*!	@brief	ボタン待ちフラグ
		*/
		//------------------------------------------------------------------------
		public	bool IsButtonWait	{	get{ return m_isButtonWait;	}	}



		// その他設定
		protected	MonoBehaviour	m_Parent = null;		// 所属するMonoBehaviour
		/// <summary>
		/// Written only by startButtonWait and the wait coroutine.
		/// </summary>
		private		bool			m_isButtonWait = false;	// タッチ待ちフラグ
	}
}
