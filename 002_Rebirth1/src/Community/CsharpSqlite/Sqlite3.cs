/*
 * Declares the records that WHERE-clause analysis builds, plus the delegate types used for
 * pluggable callbacks. A WhereClause owns an array of WhereTerm objects. Each term points back to
 * its clause through pWC. An OR or AND term holds a nested WhereClause through WhereOrInfo or
 * WhereAndInfo, so clauses nest as a tree. Bitmask fields are UInt64 with one bit per cursor, and
 * WhereMaskSet records which cursor sits at each of its 64 bit positions. WhereCost bundles a
 * candidate plan with its cost and cursor mask. The delegates hold no state; they only fix
 * signatures for virtual tables, file and VFS access, mutexes, the page cache, memory and other
 * hooks.
 */
using System;
using System.Text;
using u8 = System.Byte;
using u16 = System.UInt16;
using Bitmask = System.UInt64;
using DbPage = Community.CsharpSqlite.Sqlite3.PgHdr;
using Pgno = System.UInt32;

namespace Community.CsharpSqlite
{
    public partial class Sqlite3
    {
        /// <summary>
        /// One term of a WHERE clause. Its Bitmask fields use the bit positions of the clause's
        /// WhereMaskSet: a prereqAll with only bit 2 set refers only to the cursor stored at
        /// pMaskSet.ix[2].
        /// </summary>
        public class WhereTerm
        {
            public Expr pExpr;               /* Pointer to the subexpression that is this term */
            public int iParent;              /* Disable pWC.a[iParent] when this term disabled */
            public int leftCursor;           /* Cursor number of X in "X <op> <expr>" */
            public u16 eOperator;            /* A WO_xx value describing <op> */
            public u8 wtFlags;               /* TERM_xxx bit flags */
            public u8 nChild;                /* Number of children that must disable us */
            public WhereClause pWC;          /* The clause this term is part of */
            public Bitmask prereqRight;      /* Bitmask of tables used by pExpr.pRight */
            public Bitmask prereqAll;        /* Bitmask of tables referenced by pExpr */
            /// <summary>
            /// Holds the per-operator extra data, and which field applies follows eOperator as the
            /// field comments state. The three are independent members, so setting one does not
            /// clear the others.
            /// </summary>
            public class _u
            {
                public int leftColumn;           /* Column number of X in "X <op> <expr>" */
                public WhereOrInfo pOrInfo;      /* Extra information if eOperator==WO_OR */
                public WhereAndInfo pAndInfo;    /* Extra information if eOperator==WO_AND */
            }
            /// <summary>
            /// Allocated together with the term, so u.leftColumn and the info references can be
            /// assigned without first creating the holder. pOrInfo and pAndInfo themselves start
            /// null.
            /// </summary>
            public _u u = new _u();
        }

        /// <summary>
        /// A list of terms split on one operator. nTerm counts the used entries of a and nSlot its
        /// capacity, so nTerm must not exceed nSlot when a term is added.
        /// </summary>
        public class WhereClause
        {
            public Parse pParse;             /* The parser context */
            public WhereMaskSet pMaskSet;    /* Mapping of table cursor numbers to bitmasks */
            public Bitmask vmask;            /* Bitmask identifying virtual table cursors */
            public u8 op;                    /* Split operator.  TK_AND or TK_OR */
            public int nTerm;                /* Number of terms */
            public int nSlot;                /* Number of entries in a[] */
            /// <summary>
            /// Has no initializer, so it stays null until assigned; CopyTo below needs it to be
            /// set.
            /// </summary>
            public WhereTerm[] a;            /* Each a[] describes a term of the WHERE cluase */
            /// <summary>
            /// Every new WhereClause gets a fresh 8-element array here, with all entries null until
            /// filled.
            /// </summary>
            public WhereTerm[] aStatic = new WhereTerm[8]; /* Initial static space for a[] */

            /// <summary>
            /// Copies this clause into wc. The mask set is copied by value, but a and aStatic
            /// become new arrays that hold the same WhereTerm objects. If this.a has length 3, wc.a
            /// is a new length-3 array whose entries are this clause's terms, and their pWC still
            /// refers to this clause rather than wc. pMaskSet and a must be non-null here, or the
            /// calls on them throw NullReferenceException.
            /// </summary>
            public void CopyTo( WhereClause wc )
            {
                wc.pParse = this.pParse;
                // A new WhereMaskSet keeps wc from sharing this clause's ix array; the next line
                // then fills in its n and ix.
                wc.pMaskSet = new WhereMaskSet();
                this.pMaskSet.CopyTo( wc.pMaskSet );
                wc.op = this.op;
                wc.nTerm = this.nTerm;
                wc.nSlot = this.nSlot;
                // Array.Clone is shallow: the array is new but the terms are shared, so editing a
                // term through wc also changes it here.
                wc.a = (WhereTerm[])this.a.Clone();
                wc.aStatic = (WhereTerm[])this.aStatic.Clone();
            }
        }

        /// <summary>
        /// Extra data for an OR term: its nested clause, allocated up front, and a mask of the
        /// tables that are indexable within it.
        /// </summary>
        public class WhereOrInfo
        {
            public Bitmask indexable;                      /* Bitmask of all indexable tables in the clause */
            public WhereClause wc = new WhereClause();     /* Decomposition into subterms */
        }

        public class WhereAndInfo
        {
            public WhereClause wc = new WhereClause();     /* The subexpression broken out */
        }

        /// <summary>
        /// Maps cursor numbers to bit positions for Bitmask values. ix has 64 slots, matching the
        /// 64 bits of UInt64, and n counts the slots in use. For example, a cursor stored at ix[3]
        /// is represented by bit 1UL &lt;&lt; 3, which is 8.
        /// </summary>
        public class WhereMaskSet
        {
            public int n;                          /* Number of assigned cursor values */
            public int[] ix = new int[64];         /* Cursor assigned to each bit */

            /// <summary>
            /// Copies n and a clone of ix. Because ix holds ints, the two sets share nothing
            /// afterwards and can change independently.
            /// </summary>
            public void CopyTo( WhereMaskSet wms )
            {
                wms.n = this.n;
                wms.ix = (int[])this.ix.Clone();
            }
        }

        /// <summary>
        /// A scored candidate made of a plan, its cost rCost, and the cursors it uses. The plan
        /// object is created with the WhereCost, and Clear does not replace it.
        /// </summary>
        public class WhereCost
        {
            public double rCost;                   /* Overall cost of pursuing this search strategy */
            public Bitmask used;                   /* Bitmask of cursors used by this plan */
            public WherePlan plan = new WherePlan(); /* The plan */

            /// <summary>
            /// Resets for reuse: calls Clear on the existing WherePlan instead of allocating a new
            /// one, then zeroes the cost and the used mask.
            /// </summary>
            public void Clear()
            {
                plan.Clear();
                rCost = 0;
                used = 0;
            }
        }

        #region Attach/Detach
        public struct AttachKey { public int type; public Token key; };
        #endregion

        /// <summary>
        /// Two 32-bit halves of one 64-bit value. The full value is ((ulong)dwHighDateTime &lt;&lt;
        /// 32) | dwLowDateTime, so a high part of 1 and a low part of 0 give 4294967296.
        /// </summary>
        public struct FILETIME
        {
            public UInt32 dwLowDateTime;
            public UInt32 dwHighDateTime;
        }

        public struct LikeOp
        {
            public Token eOperator; /* "like" or "glob" or "regexp" */
            public bool not; /* True for not like, notglob, notregexp */
        }

        /// <summary>
        /// As a struct, a default LimitVal has both fields null, which means neither LIMIT nor
        /// OFFSET.
        /// </summary>
        public struct LimitVal
        {
            public Expr pLimit;    /* The LIMIT expression.  NULL if there is no limit */
            public Expr pOffset;   /* The OFFSET expression.  NULL if there is none */
        }

        public struct TrigEvent
        {
            public int a;
            public IdList b;
        }

        #region analysisInfo
        /// <summary>
        /// Pairs a connection with the name of a database. Assigning the struct copies it, but db
        /// remains a shared reference.
        /// </summary>
        public struct analysisInfo
        {
            public sqlite3 db;
            public string zDatabase;
        }
        #endregion

        #region dmx (Virtual Tables)
        /// <summary>
        /// Virtual-table callback signatures that take their main arguments by value. Unlike the
        /// smdx forms below, dmxOpen and dmxRowid cannot hand a new cursor or rowid back through
        /// their parameters: assigning pRowid inside a dmxRowid target changes only the local copy.
        /// </summary>
        public delegate int dmxBegin( sqlite3_vtab pVTab );
        /// <summary>
        /// ref lets the target assign to the caller's pIndexInfo variable itself, not only use the
        /// value passed in.
        /// </summary>
        public delegate int dmxBestIndex( sqlite3_vtab pVTab, ref sqlite3_index_info pIndexInfo );
        public delegate int dmxClose( sqlite3_vtab_cursor pCursor );
        public delegate int dmxColumn( sqlite3_vtab_cursor pCursor, sqlite3_context ctx, int i3 );
        public delegate int dmxCommit( sqlite3_vtab pVTab );
        public delegate int dmxConnect( sqlite3 db, object pAux, int argc, string p4, object argv, sqlite3_vtab ppVTab, char p7 );
        public delegate int dmxCreate( sqlite3 db, object pAux, int argc, string p4, object argv, sqlite3_vtab ppVTab, char p7 );
        public delegate int dmxDestroy( sqlite3_vtab pVTab );
        public delegate int dmxDisconnect( sqlite3_vtab pVTab );
        public delegate int dmxEof( sqlite3_vtab_cursor pCursor );
        public delegate int dmxFilter( sqlite3_vtab_cursor pCursor, int idmxNum, string idmxStr, int argc, Mem argv );
        public delegate int dmxFindFunction( sqlite3_vtab pVtab, int nArg, string zName );
        public delegate int dmxNext( sqlite3_vtab_cursor pCursor );
        public delegate int dmxOpen( sqlite3_vtab pVTab, sqlite3_vtab_cursor ppCursor );
        public delegate int dmxRename( sqlite3_vtab pVtab, string zNew );
        public delegate int dmxRollback( sqlite3_vtab pVTab );
        public delegate int dmxRowid( sqlite3_vtab_cursor pCursor, Int64 pRowid );
        public delegate int dmxSync( sqlite3_vtab pVTab );
        public delegate int dmxUpdate( sqlite3_vtab pVTab, int i2, Mem sv3, Int64 v4 );
        #endregion

        /// <summary>
        /// out pResOut must be assigned on every normal return path, so each implementation writes
        /// a result even when it returns an error code.
        /// </summary>
        public delegate int dxAccess( sqlite3_vfs vfs, string zName, int flags, out int pResOut );
        public delegate void dxAuth( object pAuthArg, int b, string c, string d, string e, string f );
        public delegate int dxBusy( Object pBtShared, int iValue );
        public delegate int dxBusyHandler( Object pBusyHandlerArg );
        public delegate int dxCallback( object pCallbackArg, long argc, object p2, object p3 );
        /// <summary>
        /// ref pRes lets the target write its answer into the caller's variable; the int return
        /// value is separate from that answer.
        /// </summary>
        public delegate int dxCheckReservedLock( sqlite3_file File_ID, ref int pRes );
        public delegate int dxClose( sqlite3_file File_ID );
        public delegate byte[] dxCodec( codec_ctx pCodec, byte[] D, Pgno pageNumber, int X );
        /// <summary>
        /// ref lets the free routine assign to the caller's codec_ctx variable, for example setting
        /// it to null.
        /// </summary>
        public delegate void dxCodecFree( ref codec_ctx pCodec );
        public delegate void dxCodecSizeChng( codec_ctx pCodec, int pageSize, short nReserve );
        public delegate void dxCollNeeded( object pCollNeededArg, sqlite3 db, int eTextRep, string collationName );
        public delegate string dxColname( Mem pVal );
        public delegate object dxColumn( Vdbe pStmt, int i );
        public delegate int dxColumn_I( Vdbe pStmt, int i );
        public delegate int dxCommitCallback( object pCommitArg );
        public delegate int dxCompare( object pCompareArg, int size1, string Key1, int size2, string Key2 );
        public delegate bool dxCompare4( string Key1, int size1, string Key2, int size2 );
        /// <summary>
        /// The two clock hooks report time through a ref argument: one as a double, the other as an
        /// Int64.
        /// </summary>
        public delegate int dxCurrentTime( sqlite3_vfs vfs, ref double currenttime );
        public delegate int dxCurrentTimeInt64( sqlite3_vfs pVfs, ref Int64 pTime );
        public delegate void dxDel( ref string pDelArg );
        public delegate void dxDelCollSeq( ref object pDelArg );
        public delegate int dxDelete( sqlite3_vfs vfs, string zName, int syncDir );
        public delegate void dxDestroy( ref PgHdr pDestroyArg );
        public delegate void dxDestructor( DbPage dbPage );
        public delegate int dxDeviceCharacteristics( sqlite3_file File_ID );
        public delegate int dxDlClose( sqlite3_vfs vfs, IntPtr data );
        public delegate int dxDlError( sqlite3_vfs vfs, int nByte, string zErrMsg );
        public delegate IntPtr dxDlOpen( sqlite3_vfs vfs, string zFilename );
        public delegate IntPtr dxDlSym( sqlite3_vfs vfs, IntPtr data, string zSymbol );
        public delegate int dxExprCallback( Walker W, ref Expr E );
        public delegate int dxExprTreeFunction( ref int pArg, Expr pExpr );
        public delegate int dxExprTreeFunction_NC( NameContext pArg, ref Expr pExpr );
        public delegate int dxExprTreeFunction_OBJ( object pArg, Expr pExpr );
        public delegate void dxFDestroy( object pArg );
        public delegate int dxFileControl( sqlite3_file File_ID, int op, ref Int64 pArgs );
        public delegate int dxFileSize( sqlite3_file File_ID, ref Int64 size );
        public delegate void dxFinal( sqlite3_context ctx );
        /// <summary>
        /// dxFree, dxFreeInt and dxFreeMem take the buffer by ref, so the target can also clear the
        /// caller's reference.
        /// </summary>
        public delegate void dxFree( ref byte[] pOld );
        public delegate void dxFreeAux( object pAuxArg );
        public delegate void dxFreeInt( ref int[] pOld );
        public delegate void dxFreeMem( ref Mem pOld );
        public delegate void dxFreeSchema( Schema schema );
        /// <summary>
        /// Writes the result into a StringBuilder supplied by the caller, with nOut passed
        /// alongside it.
        /// </summary>
        public delegate int dxFullPathname( sqlite3_vfs vfs, string zName, int nOut, StringBuilder zOut );
        /// <summary>
        /// dxFunc and dxStep share one shape: a context, an int, and the argument values as a Mem
        /// array.
        /// </summary>
        public delegate void dxFunc( sqlite3_context ctx, int intValue, Mem[] value );
        public delegate int dxFuncBtree( Btree p );
        public delegate int dxGetLastError( sqlite3_vfs pVfs, int nBuf, ref string zBuf );
        public delegate int dxGetSystemCall( sqlite3_vfs pVfs, string zName, long sqlite3_syscall_ptr );
        public delegate int dxInit( sqlite3 db, ref string zMessage, sqlite3_api_routines sar );
        public delegate void dxIter( PgHdr p );
        public delegate int dxLock( sqlite3_file File_ID, int locktype );
        public delegate void dxLog( object pLogArg, int i, string msg );
        public delegate void dxLogcallback( object pCallbackArg, int argc, string p2 );
        /// <summary>
        /// Memory hooks: dxMalloc and dxRealloc return byte arrays, dxMallocInt and dxMallocMem are
        /// int-array and Mem variants, and dxRoundup maps a requested size to an int.
        /// </summary>
        public delegate byte[] dxMalloc( int nSize );
        public delegate int[] dxMallocInt( int nSize );
        public delegate Mem dxMallocMem( Mem pMem );
        public delegate int dxMemInit( object o );
        public delegate void dxMemShutdown( object o );
        /// <summary>
        /// Mutex hooks. dxMutexHeld and dxMutexNotheld answer with a bool, while dxMutexTry returns
        /// an int.
        /// </summary>
        public delegate sqlite3_mutex dxMutexAlloc( int iNumber );
        public delegate int dxMutexEnd();
        public delegate void dxMutexEnter( sqlite3_mutex sm );
        public delegate void dxMutexFree( sqlite3_mutex sm );
        public delegate bool dxMutexHeld( sqlite3_mutex sm );
        public delegate int dxMutexInit();
        public delegate void dxMutexLeave( sqlite3_mutex sm );
        public delegate bool dxMutexNotheld( sqlite3_mutex sm );
        public delegate int dxMutexTry( sqlite3_mutex sm );
        public delegate int dxNextSystemCall( sqlite3_vfs pVfs, string zName, long sqlite3_syscall_ptr );
        /// <summary>
        /// out pOutFlags must be assigned before a normal return. The file object db is supplied by
        /// the caller rather than created and returned.
        /// </summary>
        public delegate int dxOpen( sqlite3_vfs vfs, string zName, sqlite3_file db, int flags, out int pOutFlags );
        public delegate void dxPC_Cachesize( PCache1 pCache, int nCachesize );
        /// <summary>
        /// Page-cache hooks are keyed by Pgno, a UInt32, so page numbers can reach 4294967295.
        /// dxPC_Destroy takes the cache by ref.
        /// </summary>
        public delegate PCache1 dxPC_Create( int szPage, bool bPurgeable );
        public delegate void dxPC_Destroy( ref PCache1 pCache );
        public delegate PgHdr dxPC_Fetch( PCache1 pCache, Pgno key, int createFlag );
        public delegate int dxPC_Init( object NotUsed );
        public delegate int dxPC_Pagecount( PCache1 pCache );
        public delegate void dxPC_Rekey( PCache1 pCache, PgHdr p2, Pgno oldKey, Pgno newKey );
        public delegate void dxPC_Shutdown( object NotUsed );
        public delegate void dxPC_Truncate( PCache1 pCache, Pgno iLimit );
        public delegate void dxPC_Unpin( PCache1 pCache, PgHdr p2, bool discard );
        public delegate void dxProfile( object pProfileArg, string msg, long time );
        public delegate int dxProgress( object pProgressArg );
        public delegate int dxRandomness( sqlite3_vfs vfs, int nByte, byte[] buffer );
        /// <summary>
        /// offset is an Int64, so file positions beyond Int32.MaxValue can be expressed; amount is
        /// an int.
        /// </summary>
        public delegate int dxRead( sqlite3_file File_ID, byte[] buffer, int amount, Int64 offset );
        public delegate byte[] dxRealloc( byte[] pOld, int nSize );
        public delegate void dxReiniter( DbPage dbPage );
        public delegate void dxRollbackCallback( object pRollbackArg );
        public delegate int dxRoundup( int nSize );
        public delegate int dxSectorSize( sqlite3_file File_ID );
        public delegate int dxSelectCallback( Walker W, Select S );
        public delegate int dxSetSystemCall( sqlite3_vfs pVfs, string zName, long sqlite3_syscall_ptr );
        public delegate void dxShmBarrier( sqlite3_file File_ID );
        public delegate int dxShmLock( sqlite3_file File_ID, int offset, int n, int flags );
        /// <summary>
        /// out pvolatile must be assigned before a normal return, and it comes back typed as
        /// object.
        /// </summary>
        public delegate int dxShmMap( sqlite3_file File_ID, int iPg, int pgsz, int pInt, out object pvolatile );
        public delegate int dxShmUnmap( sqlite3_file File_ID, int deleteFlag );
        public delegate int dxSize( byte[] pArray );
        public delegate int dxSleep( sqlite3_vfs vfs, int microseconds );
        public delegate void dxStep( sqlite3_context ctx, int intValue, Mem[] value );
        public delegate int dxStress( object obj, PgHdr pPhHdr );
        public delegate int dxSync( sqlite3_file File_ID, int flags );
        public delegate void dxTrace( object pTraceArg, string msg );
        public delegate int dxTruncate( sqlite3_file File_ID, Int64 size );
        public delegate int dxUnlock( sqlite3_file File_ID, int locktype );
        public delegate void dxUpdateCallback( object pUpdateArg, int b, string c, string d, Int64 e );
        public delegate int dxWalCallback( object pWalArg, sqlite3 db, string zDb, int nEntry );
        public delegate int dxWrite( sqlite3_file File_ID, byte[] buffer, int amount, Int64 offset );
        public delegate void dxalarmCallback( object pNotUsed, Int64 iNotUsed, int size );

        public delegate int smdxBestIndex( sqlite3_vtab pVTab, ref sqlite3_index_info pIndex );
        public delegate int smdxClose( ref sqlite3_vtab_cursor pCursor );
        public delegate int smdxColumn( sqlite3_vtab_cursor pCursor, sqlite3_context p2, int p3 );
        /// <summary>
        /// Both out parameters must be assigned before a normal return, so an implementation sets
        /// pError even on success, for example to null.
        /// </summary>
        public delegate int smdxCreateConnect(
        sqlite3 db,
        object pAux,
        int argc, string[] constargv,
        out sqlite3_vtab ppVTab,
        out string pError
        );
        public delegate int smdxDestroy( ref object pVTab );
        public delegate int smdxDisconnect( ref object pVTab );
        public delegate int smdxEof( sqlite3_vtab_cursor pCursor );
        public delegate int smdxFilter( sqlite3_vtab_cursor pCursor, int idxNum, string idxStr, int argc, Mem[] argv );
        /// <summary>
        /// ref pxFunc and ppArg let the target write a function and its argument into the caller's
        /// variables.
        /// </summary>
        public delegate int smdxFindFunction( sqlite3_vtab pVtab, int nArg, string zName, ref dxFunc pxFunc, ref object ppArg );
        public delegate int smdxFunction( sqlite3_vtab pVTab );
        public delegate int smdxFunctionArg( sqlite3_vtab pVTab, int nArg );
        public delegate int smdxNext( sqlite3_vtab_cursor pCursor );
        /// <summary>
        /// These out forms return the new cursor, rowid or update value directly to the caller,
        /// unlike dmxOpen, dmxRowid and dmxUpdate.
        /// </summary>
        public delegate int smdxOpen( sqlite3_vtab pVTab, out sqlite3_vtab_cursor ppCursor );
        public delegate int smdxRename( sqlite3_vtab pVtab, string zNew );
        public delegate int smdxRowid( sqlite3_vtab_cursor pCursor, out Int64 pRowid );
        public delegate int smdxUpdate( sqlite3_vtab pVTab, int p1, Mem[] p2, out Int64 p3 );

        public delegate void void_function();
    }
}
