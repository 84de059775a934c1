  /*
   * Runs a fixed set of background worker threads that take DownloadParam items from a shared
   * queue, hand each to a DownloadTool, and pass its completion and failure events on to this
   * manager's own subscribers. Callers queue items with InsertDownloadParam and call Start once.
   * Pause and Continue only flip the m_bRun flag that workers poll, and Dispose clears it and
   * aborts the threads. Idle or paused workers wait 5 seconds between checks.
   */
  using System;
	using System.Collections.Generic;
	using System.Threading;
	using CALVADOR.Library.Utility;
	

namespace CALVADOR.Library.Download
{
	/// <summary>
	/// 下载管理_v6_20090508
	/// </summary>
  public class DownloadManager : IDisposable
  {  
    /// <summary>
    /// 使用队列载送下载参数对象
    /// </summary>
    private Queue<DownloadParam> m_params;

    /// <summary>
    /// 线程控制器
    /// </summary>
    private Thread[] m_threads;

    /// <summary>
    /// 是否运行下载
    /// </summary>
    private bool m_bRun;

    /// <summary>
    /// 每次下载时的间隔时间
    /// </summary>
    private int m_nRest = 1;
    
    /// <summary>
    /// 下载完成事件
    /// </summary>
    public event DownloadCompleteEventHandler DownloadComplete;

    /// <summary>
    /// 下载失败事件
    /// </summary>
    public event DownloadFailedEventHandler DownloadFailed;
    

    /// <summary>
    /// 操作标题_20090508
    /// </summary>
    /// <param name="threads">启动线程数量</param>
    /// <param name="rest">每次连接任务,线程暂停时间(秒)
    /// <remarks>1.本方法采用单线程,多任务.
    ///           2.过多的线程与点击欲下载的地址链接,可能在某些服务器
    ///             会遭到冻结处理.
    ///           ps:默认情况下不增加进程的效率建议使用(1),意思为每次处理一个任务后休息(1s).
    ///         
    ///           详情请参考其服务器设置,什么情况下捕捉一个请求,判定其为一个攻击
    ///           并采取应急措施.
    ///           
    /// </remarks>
    public DownloadManager(int threads, int rest)
    {     
      m_nRest = rest;   
      //初始化线程参数
      m_threads = new Thread[threads];
      //初始化下载链接队列
      m_params = new Queue<DownloadParam>();
      for(int i = 0; i < threads; i++)
      {
        // Threads are created but not started; Start starts each, and a thread cannot be started
        // twice.
        m_threads[i] = new Thread(Process);
        m_threads[i].IsBackground = true;
        m_threads[i].Name = string.Format("thread_{0}", i+1);
      }  
      //初始化状态
      m_bRun = false;
    }
    
    /// <summary>
    /// 获取当前任务数量
    /// </summary>
    public int Parmas
    {
			get
			{
			  return (m_params.Count);
			}
    }
  
    /// <summary>
    /// 开始服务
    /// </summary>
    public void Start()
    {
      Utils.DebugDump("初始化线程,启动服务.");
      //将状态设置成运行
      m_bRun = true;
      for(int i = 0; i < m_threads.Length; i++)
      {
        m_threads[i].Start();
      }
    }
    
    /// <summary>
    /// 暂停服务
    /// </summary>
    public void Pause()
    {
      Utils.DebugDump( string.Format("暂停服务.任务数量:{0}", m_params.Count));
      //将运行状态改变成暂停._20090508
      if(m_bRun){
        m_bRun = false;
      }
    }
  
    /// <summary>
    /// 继续服务
    /// </summary>
    public void Continue()
    {
      Utils.DebugDump(string.Format("继续服务.任务数量:{0}", m_params.Count));
      //将运行状态改变成继续._20090508
      if(!m_bRun){
        m_bRun = true;
      } 
    }
    
    /// <summary>
    /// 将下载参数列队插入到列队中
    /// </summary>
    /// <param name="param">下载参数对象</param>
    public void InsertDownloadParam(DownloadParam param)
    {
	    lock (m_params)	{
	      m_params.Enqueue(param);
	    }
    }
    
    /// <summary>
    /// 执行服务(默认只有一种处理方式)
    /// </summary>
    /// <param name="o">线程参数</param>
    private void Process(object o)
    {
      try{     
	      //线程池的当前处理参数
	      DownloadParam param = null;
	      
	      TimeSpan ts = new TimeSpan(0, 0, 0, 5);
	      
	      TimeSpan rs = new TimeSpan(0, 0, 0, m_nRest);
	      //线程池下载工具
	      DownloadTool dlTools = null;
	     
				 while (true)
				 {
				   //如果列队为空,或者当前为暂停状态,则线程等待5秒
				   if(m_params.Count == 0| !(m_bRun))
				   {
				     // Joining the current thread with a timeout just blocks for that time, so
				     // idle workers recheck every 5 seconds.
				     Thread.CurrentThread.Join(ts);
				   }
				   //否则
				   else
				   {   
				    // The count was read outside the lock, so it is checked again under it; if
				    // another worker took the last item, the loop continues without downloading.
				    Utils.DebugDump("刷新列表...");
				    //锁定列队
				    lock(m_params)
				    {           
				      //获取列队的下载对象
				      if(m_params.Count > 0)
				        param = m_params.Dequeue();
				      else
				        continue;        
				    } 
				    //初始化下载线程参数
				    if(param != null)
				    {       
				      //创建下载工具
				      dlTools = new DownloadTool(param);    
				      dlTools.DownloadFailed += new DownloadFailedEventHandler(dlTools_DownloadFailed);
				      dlTools.DownloadComplete += new DownloadCompleteEventHandler(dlTools_DownloadComplete);
				      //调用下载方法            
				      dlTools.Process();            
				      // This rest follows dlTools.Process returning; with rest 1, a worker pauses
				      // one second before taking its next item.
				      Thread.CurrentThread.Join(rs);
				    }
				   }
				 }
      }catch(Exception e){
        // Any exception, including the abort raised by Dispose, ends this worker for good; it is
        // logged and the thread is not restarted.
        Utils.DebugDump( string.Format("线程{0}终止处理.\r\n{1}.", Thread.CurrentThread.Name, e.ToString()));
      }
    }

    private void dlTools_DownloadComplete(object o, DownloadCompleteEventArgs e){
      if(DownloadComplete != null){
        // Subscribers get this manager as sender and a new args object wrapping the same
        // DownloadParam.
        DownloadComplete(this, new DownloadCompleteEventArgs(e.DownloadInfo));
      }      
    }

    private void dlTools_DownloadFailed(object o, DownloadFailedEventArgs e){
      if(DownloadFailed != null){
        DownloadFailed(this, e);
      }
      // After passing on the failure, the thread that raised it waits 5 seconds before returning.
      Thread.CurrentThread.Join(new TimeSpan(0, 0, 0, 5));
    }

    /// <summary>
    /// 资源释放
    /// </summary>
    public void Dispose()
    {
      if(m_bRun)
      {
        m_bRun = false;
        // The 5 ms sleep gives workers a moment after the flag clears before they are aborted; an
        // abort inside Process lands in its catch block.
        Thread.Sleep(5);
      }
      try
      {
        for(int i = 0; i < m_threads.Length; i++)
        {
          m_threads[i].Abort();
        }
      }
      catch(ThreadAbortException)
      {
      }
    }
  }
}
