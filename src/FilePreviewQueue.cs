/*
 * Tracks file preview jobs through in-memory lists: waiting (common and priority), in progress,
 * and finished. Add returns the existing job for the same source and preview path, compared
 * case-insensitively, or appends a new one. Jump moves a waiting job to the priority list, Begin
 * hands out the next job and marks it in progress, and Done or Fail ends it. Every method locks
 * SyncRoot, which is public, so outside code can hold the same lock across several calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaLor.CityInterfaceAgent
{
	public static class FilePreviewQueue
	{
		public static object SyncRoot = new object();

		private static List<FilePreviewState> _commonQueue = new List<FilePreviewState>();
		private static List<FilePreviewState> _priorityQueue = new List<FilePreviewState>();
		private static List<FilePreviewState> _processQueue = new List<FilePreviewState>();
		private static List<FilePreviewState> _doneQueue = new List<FilePreviewState>();

		/// <summary>
		/// The lookup covers waiting and in-progress jobs but not finished ones, so a file already
		/// converted is queued again as a new job with isNew true. A duplicate returns the existing
		/// state object and leaves isNew false.
		/// </summary>
		public static FilePreviewState Add(string filePath, string previewPath, out bool isNew)
		{
			isNew = false;
			FilePreviewState fps = null;
			lock (SyncRoot)
			{
				fps = _commonQueue.Find((exist) =>
				{
					if (!exist.FilePath.Equals(filePath, StringComparison.OrdinalIgnoreCase))
						return false;
					if (!exist.PreviewPath.Equals(previewPath, StringComparison.OrdinalIgnoreCase))
						return false;
					return true;
				});
				if (fps != null)
					return fps;
				fps = _priorityQueue.Find((exist) =>
				{
					if (!exist.FilePath.Equals(filePath, StringComparison.OrdinalIgnoreCase))
						return false;
					if (!exist.PreviewPath.Equals(previewPath, StringComparison.OrdinalIgnoreCase))
						return false;
					return true;
				});
				if (fps != null)
					return fps;
				fps = _processQueue.Find((exist) =>
				{
					if (!exist.FilePath.Equals(filePath, StringComparison.OrdinalIgnoreCase))
						return false;
					if (!exist.PreviewPath.Equals(previewPath, StringComparison.OrdinalIgnoreCase))
						return false;
					return true;
				});
				if (fps != null)
					return fps;
				fps = new FilePreviewState() { FilePath = filePath, PreviewPath = previewPath };
				_commonQueue.Add(fps);
				isNew = true;
				return fps;
			}
		}
		public static FilePreviewState Add(string filePath, string previewPath)
		{
			bool isNew;
			return Add(filePath, previewPath, out isNew);
		}
		/// <summary>
		/// True only when a new job was created; the watcher uses it to log just the first request
		/// for a file.
		/// </summary>
		public static bool AddNew(string filePath, string previewPath)
		{
			bool isNew;
			Add(filePath, previewPath, out isNew);
			return isNew;
		}

		/// <summary>
		/// Only jobs still in the common list move; a job that is already prioritized, running or
		/// finished returns false.
		/// </summary>
		public static bool Jump(FilePreviewState fps)
		{
			lock (SyncRoot)
			{
				if (!_commonQueue.Contains(fps))
					return false;
				_commonQueue.Remove(fps);
				_priorityQueue.Add(fps);
				return true;
			}
		}

		/// <summary>
		/// Both waiting lists are FIFO with the oldest job at index 0, and priority jobs always go
		/// first. Returns null when nothing is waiting.
		/// </summary>
		public static FilePreviewState Begin()
		{
			lock (SyncRoot)
			{
				FilePreviewState fps = null;
				if (_priorityQueue.Count > 0)
				{
					fps = _priorityQueue[0];
					_priorityQueue.RemoveAt(0);
				}
				else if (_commonQueue.Count > 0)
				{
					fps = _commonQueue[0];
					_commonQueue.RemoveAt(0);
				}
				else
					return null;
				_processQueue.Add(fps);
				return fps;
			}
		}
		public static void Done(FilePreviewState fps)
		{
			lock (SyncRoot)
			{
				if (!_processQueue.Contains(fps))
					return;
				_processQueue.Remove(fps);
				_doneQueue.Add(fps);
			}
		}
		/// <summary>
		/// A failed job is dropped rather than marked done, so a later Add for the same paths
		/// creates a fresh job.
		/// </summary>
		public static void Fail(FilePreviewState fps)
		{
			lock (SyncRoot)
			{
				if (!_processQueue.Contains(fps))
					return;
				_processQueue.Remove(fps);
			}
		}

		/// <summary>
		/// Finished jobs are never removed from the done list, so this stays true for the object
		/// once it is done.
		/// </summary>
		public static bool IsDone(FilePreviewState fps)
		{
			lock (SyncRoot)
			{
				return _doneQueue.Contains(fps);
			}
		}
	}
}
