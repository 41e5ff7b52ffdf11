/*
 * Saved-game operations that report through callbacks, except Delete, which takes no callback. A
 * file is opened by name, and a conflict is settled either by a ConflictResolutionStrategy or by a
 * ConflictCallback. The ISavedGameMetadata returned by an open or a fetch is the handle that
 * ReadBinaryData, CommitUpdate and Delete take.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		/// <summary>
		/// Unlike the automatic variant, this reports through two callbacks: conflictCallback for a
		/// conflict and completedCallback for the final result.
		/// </summary>
		void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, System.Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

		void ReadBinaryData(ISavedGameMetadata metadata, System.Action<SavedGameRequestStatus, byte[]> completedCallback);

		/// <summary>
		/// maxDisplayedSavedGames is a uint, so it cannot be negative; the callback gets a
		/// SelectUIStatus with the chosen metadata.
		/// </summary>
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, System.Action<SelectUIStatus, ISavedGameMetadata> callback);

		/// <summary>
		/// Takes the metadata, a SavedGameMetadataUpdate and the new bytes together, and returns
		/// the resulting metadata through its callback.
		/// </summary>
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void FetchAllSavedGames(DataSource source, System.Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

		/// <summary>
		/// Has no callback, so the caller gets no status for the deletion.
		/// </summary>
		void Delete(ISavedGameMetadata metadata);
	}
}
